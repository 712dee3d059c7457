/*
 * Callers name the target page by its view model type. The parameterized overloads only accept a
 * view model whose ConfigureView takes the argument's type, so a parameter of the wrong type fails
 * at compile time.
 */
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Services
{
    /// <summary>
    /// Moves between pages by their view models, within the current tab of the main page.
    /// </summary>
    public interface INavigationService
    {
        void Initialize();

        Task PopAsync();

        Task PopToRootAsync();

        Task<bool> PopToAsync<TViewModel>()
            where TViewModel : ViewModelBase;

        /// <summary>
        /// popUpCurrentPage defaults to false; InviteSupplierSearchViewModel still passes false
        /// explicitly.
        /// </summary>
        Task NavigateToAsync<TViewModel>(bool popUpCurrentPage = false)
            where TViewModel : ViewModelBase;

        Task NavigateToAsync<TViewModel, TParameter>(TParameter argument, bool popUpCurrentPage = false)
            where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>;

        Task OpenModalAsync(Page page);

        Task PopModalAsync();

        void ReInitializeApp(bool checkUserConsents = true, bool checkAppVersion = true);
    }
}
