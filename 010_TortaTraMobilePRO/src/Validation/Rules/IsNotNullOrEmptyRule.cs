/*
 * Fails on null and on any value whose ToString() is empty or only whitespace, so "  " fails while
 * the number 0 passes.
 */
namespace TortaTra.Mobile.PRO.Validation.Rules
{
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }

            return !string.IsNullOrWhiteSpace(value.ToString());
        }
    }
}
