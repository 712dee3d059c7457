using TortaTra.Mobile.PRO.Application.Models.UserInterface;

namespace TortaTra.Mobile.PRO.Extensions.Markup
{
    /// <summary>
    /// The app's own images, as the XAML names them through x:Static.
    /// </summary>
    public static class UserInterface
    {
        public static AppIcon AppIcon => AppIcon.TortaTraIcon;

        public static AppIcon LogoImage => AppIcon.Logo;
    }
}
