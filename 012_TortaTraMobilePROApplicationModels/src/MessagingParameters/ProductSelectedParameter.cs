using TortaTra.Mobile.PRO.Application.Models.Entities;

namespace TortaTra.Mobile.PRO.Application.Models.MessagingParameters
{
    /// <summary>
    /// The product picked for checking against a project.
    /// </summary>
    public class ProductSelectedParameter
    {
        public ObservableProduct Product { get; set; }

        public bool ProductAddedFromScan { get; set; }
    }
}
