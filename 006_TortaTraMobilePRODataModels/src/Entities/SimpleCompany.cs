/*
 * Holds only a company name under its default JSON key.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class SimpleCompany
    {
        public string CompanyName { get; set; }
    }
}
