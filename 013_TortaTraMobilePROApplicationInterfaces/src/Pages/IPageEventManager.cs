namespace TortaTra.Mobile.PRO.Application.Interfaces.Pages
{
    /// <summary>
    /// A page that is told when another page is pushed on top of it.
    /// </summary>
    public interface IPageEventManager
    {
        void InvokePushedBack();
    }
}
