namespace TortaTra.Mobile.PRO.ViewModels.Interfaces
{
    /// <summary>
    /// A view model that takes a navigation parameter; the view factory passes it in before the
    /// page appears.
    /// </summary>
    public interface IParameterizedViewModel<TParameter>
    {
        void ConfigureView(TParameter parameter);
    }
}
