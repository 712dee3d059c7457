using System.Windows.Input;

namespace TortaTra.Mobile.PRO.Validation
{
    /// <summary>
    /// A control that edits a validatable value and validates it through ValidationCommand.
    /// </summary>
    public interface IValidatableControl<T>
    {
        ValidatableObject<T> ValidationInput { get; set; }

        ICommand ValidationCommand { get; }
    }
}
