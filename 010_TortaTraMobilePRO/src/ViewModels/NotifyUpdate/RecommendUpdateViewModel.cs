using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.NotifyUpdate
{
    /// <summary>
    /// Optional update prompt: the user may open the store or continue into the app.
    /// </summary>
    public class RecommendUpdateViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;

        public override string PageTitle => string.Empty;
        public override bool HasTitleBar => false;
        public override bool RequiresAuthentication => false;

        public RecommendUpdateViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public ICommand UpdateCommand
        {
            get { return new AsyncCommand(Update); }
        }

        public ICommand CanelUpdateCommand
        {
            get { return new AsyncCommand(CancelUpdate); }
        }

        async Task Update()
        {
            // Only Android and iOS have a store link; on any other platform the command does
            // nothing.
            var storeUri = Device.RuntimePlatform == "Android" ? new System.Uri("market://details?id=com.example.app") :
            Device.RuntimePlatform == "iOS" ? new System.Uri("itms-apps://itunes.apple.com/app/idAPP_STORE_ID") : null;

            if (storeUri is null) return;

            Xamarin.Forms.Device.OpenUri(storeUri);
        }

        /// <summary>
        /// Cancelling restarts the app flow through the navigation service, not a pop, without the
        /// version check that would show this page again. IsBusy is reset right after, since
        /// ReInitializeApp is not awaited.
        /// </summary>
        async Task CancelUpdate()
        {
            IsBusy = true;
            _navigationService.ReInitializeApp(checkAppVersion: false);
            IsBusy = false;
        }
    }
}
