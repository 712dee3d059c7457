/*
 * Exposes the privacy policy as HTML text, taken from localized resources once in the constructor.
 * The page needs no sign-in, and the text is not reloaded afterwards.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.ViewModels.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Account
{
    public class PrivacyPolicyViewModel : ViewModelBase
    {
        private readonly IAppInfoService _appInfoService;
        private string _htmlText;

        public override string PageTitle => Resources.Resources.PrivacyPolicy;
        public override bool RequiresAuthentication => false;

        public string HtmlText
        {
            get => _htmlText;
            set => SetProperty(ref _htmlText, value);
        }

        public PrivacyPolicyViewModel(IAppInfoService appInfoService)
        {
            _appInfoService = appInfoService;
            HtmlText = Resources.Resources.PrivacyPolicyText;
        }
    }
}
