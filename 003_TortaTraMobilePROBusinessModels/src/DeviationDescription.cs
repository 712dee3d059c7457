/*
 * Pairs a header string with a value string for one deviation line.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class DeviationDescription
    {
        public string Header { get; set; }

        public string Value { get; set; }
    }
}
