/*
 * A date-picker view with an image that holds a bindable ValidatableObject<DateTime> and exposes a
 * command which asks that object to validate itself.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Validation;

namespace TortaTra.Mobile.PRO.Views.Validatable
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValidatableImageDatePicker : ContentView, IValidatableControl<DateTime>
    {
        public static readonly BindableProperty ValidationInputProperty = BindableProperty.Create(nameof(ValidationInput), typeof(ValidatableObject<DateTime>), typeof(ValidatableImageDatePicker));
        public ValidatableObject<DateTime> ValidationInput
        {
            get { return this.GetValue<ValidatableObject<DateTime>>(ValidationInputProperty); }
            set { SetValue(ValidationInputProperty, value); }
        }
        /// <summary>
        /// Each read builds a new Command; invoking it does nothing while ValidationInput is null.
        /// </summary>
        public ICommand ValidationCommand => new Command(ValidateEntry);

        public ValidatableImageDatePicker ()
		{
			InitializeComponent ();
			// Must follow InitializeComponent, which creates Content; the inner XAML then binds to
			// this control's own properties.
			Content.BindingContext = this;
        }

        void ValidateEntry()
        {
            ValidationInput?.Validate(true);
        }
    }
}
