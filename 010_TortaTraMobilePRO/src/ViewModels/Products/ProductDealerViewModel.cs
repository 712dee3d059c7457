/*
 * Holds one dealer account for a detail page. ProductDealersViewModel navigates here with the
 * tapped dealer, and ConfigureView stores it in Account, where SetProperty raises change
 * notification for bound views.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Services.Documents;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Extensions;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    // Inside this namespace a bare Account is the namespace ViewModels.Account.
    using Account = TortaTra.Mobile.PRO.Business.Models.Account;

    public class ProductDealerViewModel : ViewModelBase, IParameterizedViewModel<Account>
    {
        private readonly IFavoritesService _favoriteService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IDocumentService _documentService;

        /// <summary>
        /// Backing field for Account. Write it only through the property, so that bindings are
        /// notified.
        /// </summary>
        private Account account;

        public Account Account
        {
            get => account;
            set => SetProperty(ref account, value);
        }

        public override string PageTitle => Resources.Resources.Dealer;
        /// <summary>
        /// Returns false, so the base class treats this page as reachable without signing in.
        /// </summary>
        public override bool RequiresAuthentication => false;

        public ProductDealerViewModel(IFavoritesService favoriteService, 
                                      IAppSettingsService appSettingsService, 
                                      IDocumentService documentService)
        {
            _favoriteService = favoriteService;
            _appSettingsService = appSettingsService;
            _documentService = documentService;
        }


        /// <summary>
        /// Receives the navigation parameter before the page is shown. There is no null check, so a
        /// null argument just leaves Account null.
        /// </summary>
        public void ConfigureView(Account account)
        {
            Account = account;
        }
    }
}
