// Stands in for XamEffects' EffectsConfig, which is not served. XAML sets
// xe:EffectsConfig.ChildrenInputTransparent="True" and ProductBitsView calls
// EffectsConfig.SetChildrenInputTransparent, so a touch anywhere on a layout reaches the layout's
// own tap command. The value is kept.
using Xamarin.Forms;

namespace XamEffects
{
    /// <summary>
    /// Whether a view's children let touches through to the view.
    /// </summary>
    public static class EffectsConfig
    {
        public static readonly BindableProperty ChildrenInputTransparentProperty =
            BindableProperty.CreateAttached("ChildrenInputTransparent", typeof(bool), typeof(EffectsConfig), false);

        public static bool GetChildrenInputTransparent(BindableObject view) => (bool)view.GetValue(ChildrenInputTransparentProperty);

        public static void SetChildrenInputTransparent(BindableObject view, bool value) => view.SetValue(ChildrenInputTransparentProperty, value);
    }
}
