/*
 * One non-compliance entry, made of a code string and a description string.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class NonComplianceItem
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
