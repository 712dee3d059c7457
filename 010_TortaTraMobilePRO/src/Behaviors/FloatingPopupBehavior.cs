/*
 * Opens a floating popup when the view is tapped, using a XamEffects tap command set on attach and
 * cleared on detach. On each tap it hands ViewContent, AssociatedObject, Position, Dx and Dy to
 * the PopupControl's ShowControl. When PopupControl is null the tap does nothing; ProjectCell
 * clears it this way for rows without actions.
 */
using System.Windows.Input;
using TortaTra.Mobile.PRO.Enums;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Views.Popups;
using Xamarin.Forms;
using XamEffects;

namespace TortaTra.Mobile.PRO.Behaviors
{
    /// <summary>
    /// A tap on the view opens PopupControl with ViewContent in it, placed by Position and moved
    /// by Dx and Dy.
    /// </summary>
    public class FloatingPopupBehavior : BindableBehavior<View>
    {
        public static readonly BindableProperty PopupControlProperty = BindableProperty.Create(nameof(PopupControl), typeof(FloatingPopupControl), typeof(FloatingPopupBehavior), null);

        public static readonly BindableProperty ViewContentProperty = BindableProperty.Create(nameof(ViewContent), typeof(View), typeof(FloatingPopupBehavior), null);

        public FloatingPopupControl PopupControl
        {
            get => this.GetValue<FloatingPopupControl>(PopupControlProperty);
            set => SetValue(PopupControlProperty, value);
        }

        public View ViewContent
        {
            get => this.GetValue<View>(ViewContentProperty);
            set => SetValue(ViewContentProperty, value);
        }

        /// <summary>
        /// Dx, Dy and Position are plain properties, not bindable, and are read at each tap.
        /// </summary>
        public double Dx { get; set; }

        public double Dy { get; set; }

        public PopupPosition Position { get; set; }

        /// <summary>
        /// Each read builds a new Command; the one passed to SetTap on attach is the one that runs.
        /// </summary>
        public ICommand ShowPopupCommand => new Command(ShowPopup);

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);
            XamEffects.Commands.SetTap(view, ShowPopupCommand);
        }

        protected override void OnDetachingFrom(View view)
        {
            // Clearing the tap command stops the detached view from still opening the popup.
            XamEffects.Commands.SetTap(view, null);
            base.OnDetachingFrom(view);
        }

        private void ShowPopup()
        {
            // PopupControl and ViewContent are read at tap time, so later bound changes take
            // effect.
            PopupControl?.ShowControl(ViewContent, AssociatedObject, Position, Dx, Dy);
        }
    }
}
