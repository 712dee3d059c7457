/*
 * Backs a page with no title bar that can be shown without authentication. Its one command opens
 * the app's page in the platform's app store.
 */
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.ViewModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.NotifyUpdate
{
    internal class ForceUpdateViewModel : ViewModelBase
    {
        public override string PageTitle => string.Empty;
        public override bool HasTitleBar => false;
        public override bool RequiresAuthentication => false;

        public ForceUpdateViewModel()
        {

        }

        public ICommand UpdateCommand
        {
            get { return new AsyncCommand(Update); }
        }

        async Task Update()
        {
            // The store link is chosen by Device.RuntimePlatform. On any platform other than
            // Android and iOS, the URI is null and the command does nothing.
            var storeUri = Device.RuntimePlatform == "Android" ? new System.Uri("market://details?id=com.example.app") :
            Device.RuntimePlatform == "iOS" ? new System.Uri("itms-apps://itunes.apple.com/app/idAPP_STORE_ID") : null;

            if (storeUri is null) return;

            Xamarin.Forms.Device.OpenUri(storeUri);
        }
    }
}
