/*
 * Entry with bindable settings for the floating hint, the placeholder and border colours in idle
 * and active states, and the keyboard return key, all two-way by default. On Android it pulls
 * itself 4 units outward on each side. InvokeCompleted lets outside code raise Completed, and a
 * hiding Focus method raises FocusSet right after the base focus request.
 */
using System;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Core;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.Entries
{
    public class ExtendedEntry : Entry
    {
        public static readonly BindableProperty FloatingHintEnabledProperty = BindableProperty.Create("FloatingHintEnabled", typeof(bool), typeof(ExtendedEntry), true, BindingMode.TwoWay);

        /// <summary>
        /// Defaults are white for the active placeholder and active border, the shared entry
        /// default for the idle border, Done for the return key, and on for the floating hint.
        /// </summary>
        public static readonly BindableProperty ActivePlaceholderColorProperty = BindableProperty.Create("ActivePlaceholderColor", typeof(Color), typeof(ExtendedEntry), Color.FromHex("#FFFFFF"), BindingMode.TwoWay);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(ExtendedEntry), Constants.UserInterface.EntryDefaultBorderColor, BindingMode.TwoWay);

        public static readonly BindableProperty ActiveBorderColorProperty = BindableProperty.Create("ActiveBorderColor", typeof(Color), typeof(ExtendedEntry), Color.FromHex("#FFFFFF"), BindingMode.TwoWay);

        public static readonly BindableProperty KeyboardReturnTypeProperty = BindableProperty.Create("KeyboardReturnType", typeof(KeyboardReturnType), typeof(ExtendedEntry), KeyboardReturnType.Done, BindingMode.TwoWay);

        public event EventHandler Completed;

        public event EventHandler FocusSet;

        public Color ActivePlaceholderColor
        {
            get
            {
                return this.GetValue<Color>(ActivePlaceholderColorProperty);
            }

            set
            {
                SetValue(ActivePlaceholderColorProperty, value);
            }
        }

        public bool FloatingHintEnabled
        {
            get
            {
                return this.GetValue<bool>(FloatingHintEnabledProperty);
            }

            set
            {
                SetValue(FloatingHintEnabledProperty, value);
            }
        }

        public Color BorderColor
        {
            get
            {
                return this.GetValue<Color>(BorderColorProperty);
            }

            set
            {
                SetValue(BorderColorProperty, value);
            }
        }

        public Color ActiveBorderColor
        {
            get
            {
                return this.GetValue<Color>(ActiveBorderColorProperty);
            }

            set
            {
                SetValue(ActiveBorderColorProperty, value);
            }
        }

        public KeyboardReturnType KeyboardReturnType
        {
            get
            {
                return this.GetValue<KeyboardReturnType>(KeyboardReturnTypeProperty);
            }

            set
            {
                SetValue(KeyboardReturnTypeProperty, value);
            }
        }

        public ExtendedEntry()
        {
            // The negative horizontal margin of 4 applies on Android only, and other platforms
            // keep the default margin.
            if (Device.RuntimePlatform == Device.Android)
                Margin = new Thickness(-4, 0);
        }

        /// <summary>
        /// Completed is raised with null event args, so handlers must not read the args.
        /// </summary>
        public void InvokeCompleted() => Completed?.Invoke(this, null);

        /// <summary>
        /// This method hides Focus rather than overriding it. FocusSet fires only when the call is
        /// made through an ExtendedEntry reference, and calls through a base-typed reference reach
        /// base.Focus alone.
        /// </summary>
        public new void Focus()
        {
            base.Focus();
            // FocusSet is raised whether or not the base request gained focus, since its result is
            // ignored.
            FocusSet?.Invoke(this, EventArgs.Empty);
        }
    }
}
