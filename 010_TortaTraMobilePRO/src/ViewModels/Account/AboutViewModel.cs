using System;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.ViewModels.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Account
{
    public class AboutViewModel : ViewModelBase
    {
        private readonly IAppInfoService _appInfoService;
        private string _versionText;
        private string _copyrightsText;

        public override string PageTitle => Resources.Resources.About;
        public override bool RequiresAuthentication => false;

        public string VersionText
        {
            get => _versionText;
            set => SetProperty(ref _versionText, value);
        }

        public string CopyrightsText
        {
            get => _copyrightsText;
            set => SetProperty(ref _copyrightsText, value);
        }

        public AboutViewModel(IAppInfoService appInfoService)
        {
            _appInfoService = appInfoService;
            VersionText = "v" + _appInfoService.GetAppCurrentVersion();
            // The end year is read from the device clock when the view model is built. The line
            // shows a fixed start year up to the current year, then the localized brand name and
            // rights notice.
            CopyrightsText = string.Format("© 2017-{0} - {1} | {2}", DateTime.Now.Year, Resources.Resources.TortatraLower, Resources.Resources.AllRightsReserved);
        }
    }
}
