/*
 * Editor that adds bindable border colours for idle and focused states, pulls itself 4 units
 * outward on each side on Android, re-measures on every text change so its size can follow the
 * content, and exposes a Completed event that outside code raises through InvokeCompleted.
 */
using System;
using TortaTra.Mobile.PRO.Core;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.Editors
{
    public class ExtendedEditor : Editor
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(ExtendedEditor), Constants.UserInterface.EntryDefaultBorderColor, BindingMode.TwoWay);

        public static readonly BindableProperty ActiveBorderColorProperty = BindableProperty.Create("ActiveBorderColor", typeof(Color), typeof(ExtendedEditor), Color.FromHex("#FFFFFF"), BindingMode.TwoWay);

        public ExtendedEditor()
        {
            // The negative margin pulls the control 4 units outward on the left and right, and
            // only on Android.
            if (Device.RuntimePlatform == Device.Android)
                Margin = new Thickness(-4, 0);

            TextChanged += OnTextChanged;
        }

        ~ExtendedEditor()
        {
            TextChanged -= OnTextChanged;
        }

        public event EventHandler Completed;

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

        public void InvokeCompleted() => Completed?.Invoke(this, null);

        /// <summary>
        /// Invalidating the measure on each text change makes the layout ask for the size again as
        /// lines are added or removed.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e) => InvalidateMeasure();
    }
}
