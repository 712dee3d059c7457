using System.Text.RegularExpressions;

namespace TortaTra.Mobile.PRO.Validation.Rules
{
    public class EmailRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }

            var str = value.ToString();
            var r = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            var m = r.Match(str);
            return m.Success;
        }
    }
}
