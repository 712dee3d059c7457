/*
 * Page model with only a localized title; it adds nothing beyond the base view model.
 */
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.ViewModels.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Account
{
    public class FromInvitedViewModel : ViewModelBase
    {
        public override string PageTitle => Resources.Resources.FromInvited;
    }
}
