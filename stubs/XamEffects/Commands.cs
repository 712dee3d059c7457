// Stands in for XamEffects' Commands (XAML: xmlns:xe="clr-namespace:XamEffects;assembly=XamEffects"),
// which is not served. The views set xe:Commands.Tap and xe:Commands.TapParameter in XAML and
// ProductBitsView calls Commands.SetTap. The values are kept, so the bound tap command can be
// read with GetTap and executed with the GetTapParameter value, as a tap would.
using System.Windows.Input;
using Xamarin.Forms;

namespace XamEffects
{
    /// <summary>
    /// The command a tap on a view runs, and its parameter.
    /// </summary>
    public static class Commands
    {
        public static readonly BindableProperty TapProperty =
            BindableProperty.CreateAttached("Tap", typeof(ICommand), typeof(Commands), null);

        public static readonly BindableProperty TapParameterProperty =
            BindableProperty.CreateAttached("TapParameter", typeof(object), typeof(Commands), null);

        public static ICommand GetTap(BindableObject view) => (ICommand)view.GetValue(TapProperty);

        public static void SetTap(BindableObject view, ICommand value) => view.SetValue(TapProperty, value);

        public static object GetTapParameter(BindableObject view) => view.GetValue(TapParameterProperty);

        public static void SetTapParameter(BindableObject view, object value) => view.SetValue(TapParameterProperty, value);
    }
}
