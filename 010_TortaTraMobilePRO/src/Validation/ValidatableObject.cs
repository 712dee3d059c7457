/*
 * Holds a bindable value together with a list of rules and the messages from the rules it last
 * failed. Setting Value raises PropertyChanged and ValueChanged but does not validate. Validate
 * checks the current value against every rule and can update Errors and IsValid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Validation
{
    public class ValidatableObject<T> : BindableObject
    {
        private T _innerValue;
        private IList<string> _errors;
        /// <summary>
        /// A public delegate field, not an event. It is invoked after every Value assignment, even
        /// when the new value equals the old one.
        /// </summary>
        public EventHandler ValueChanged;
        public T Value
        {
            get
            {
                return _innerValue;
            }
            set
            {
                _innerValue = value;
                OnPropertyChanged("Value");
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public IList<IValidationRule<T>> Validations { get; set; }
        public IList<string> Errors
        {
            get => _errors;
            set
            {
                _errors = value;
                OnPropertyChanged("Errors");
            }
        }
        public bool IsValid
        {
            get => _isValid;
            set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    OnPropertyChanged("IsValid");
                }
            }
        }
        /// <summary>
        /// Starts true, so no error shows until Validate runs with triggerErrors.
        /// </summary>
        private bool _isValid = true;
        public ValidatableObject()
        {
            Validations = new List<IValidationRule<T>>();
            Errors = new List<string>();
        }

        public ValidatableObject(T value)
        {
            Validations = new List<IValidationRule<T>>();
            Errors = new List<string>();
            Value = value;
        }

        /// <summary>
        /// With triggerErrors false, only the result is returned and Errors and IsValid keep their
        /// old state. With true, Errors becomes a new list of failed rules' messages in rule order.
        /// Example: "" against a not-empty rule and an e-mail rule gives two messages and IsValid
        /// false.
        /// </summary>
        public bool Validate(bool triggerErrors = true)
        {
            if (triggerErrors)
            {
                // Empties the old list object before it is replaced, so any holder of that list
                // sees it empty as well.
                Errors.Clear();
            }
            var errList = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage).ToList();
            if (!triggerErrors) return (!errList.Any());
            Errors = errList;
            IsValid = !Errors.Any();
            return IsValid;
        }
    }
}
