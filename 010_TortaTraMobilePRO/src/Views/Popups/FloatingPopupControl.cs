using TortaTra.Mobile.PRO.Enums;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.Popups
{
    /// <summary>
    /// A popup laid over the page: it shows the content it is given next to the view that opened
    /// it and dims the page behind through BackgroundDimView; a tap on the dimmed page closes it.
    /// It starts hidden.
    /// </summary>
    public class FloatingPopupControl : ContentView
    {
        public static readonly BindableProperty BackgroundDimViewProperty = BindableProperty.Create(nameof(BackgroundDimView), typeof(View), typeof(FloatingPopupControl), null, propertyChanged: BackgroundDimViewChanged);

        private readonly TapGestureRecognizer _backgroundTapRecognizer;

        public View BackgroundDimView
        {
            get => this.GetValue<View>(BackgroundDimViewProperty);
            set => SetValue(BackgroundDimViewProperty, value);
        }

        public FloatingPopupControl()
        {
            IsVisible = false;
            VerticalOptions = LayoutOptions.Start;
            _backgroundTapRecognizer = new TapGestureRecognizer { Command = new Command(HideControl) };
        }

        /// <summary>
        /// Shows the content below the parent view, at the start of the page, moved by dx and dy.
        /// </summary>
        public void ShowControl(View content, View parent, PopupPosition position, double dx, double dy)
        {
            Content = content;

            var parentLocation = parent.GetAbsoluteLocation();
            TranslationX = dx;
            TranslationY = parentLocation.Y + parent.Y + parent.Height + dy;

            if (BackgroundDimView != null)
            {
                BackgroundDimView.IsVisible = true;
                BackgroundDimView.Opacity = 1;
            }

            IsVisible = true;
        }

        public void HideControl()
        {
            IsVisible = false;

            if (BackgroundDimView != null)
            {
                BackgroundDimView.IsVisible = false;
                BackgroundDimView.Opacity = 0;
            }
        }

        private static void BackgroundDimViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var popupControl = (FloatingPopupControl)bindable;

            (oldValue as View)?.GestureRecognizers.Remove(popupControl._backgroundTapRecognizer);
            (newValue as View)?.GestureRecognizers.Add(popupControl._backgroundTapRecognizer);
        }
    }
}
