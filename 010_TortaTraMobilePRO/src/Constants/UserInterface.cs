using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Constants
{
    /// <summary>
    /// Colours the views take as their defaults; App.xaml holds the same values under their
    /// resource keys.
    /// </summary>
    public static class UserInterface
    {
        public static readonly Color PrimaryColor = Color.FromHex("#F78B01");

        public static readonly Color MainBorderColor = Color.FromHex("#D1D1D1");

        public static readonly Color EntryDefaultBorderColor = Color.FromHex("#A3A3A3");

        public static readonly Color SelectedViewCellBackgroundColor = Color.FromHex("#FAE7CD");

        public static readonly Color DisabledViewCellBackgroundColor = Color.FromHex("#EBEBEB");
    }
}
