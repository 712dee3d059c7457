namespace TortaTra.Mobile.PRO.Validation
{
    /// <summary>
    /// One check of a value; ValidationMessage is the error shown when it fails.
    /// </summary>
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }

        bool Check(T value);
    }
}
