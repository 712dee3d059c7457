/*
 * Passes groups of letters and digits joined all by single spaces or all by hyphens, with outer
 * whitespace allowed. "AB1 2CD" and "12-34" pass; "12 -34" fails.
 */
using System.Text.RegularExpressions;

namespace TortaTra.Mobile.PRO.Validation.Rules
{
    public class PostalCodeRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }

            var str = value.ToString();
            var r = new Regex(@"^\s*[0-9a-zA-Z]+(( [0-9a-zA-Z]+)*|(\-[0-9a-zA-Z]+)*)\s*$");
            var m = r.Match(str);
            return m.Success;
        }
    }
}
