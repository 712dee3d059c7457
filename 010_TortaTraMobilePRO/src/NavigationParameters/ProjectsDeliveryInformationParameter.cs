/*
 * Holds a product distributor id, a project id, a product and the flag ProjectContainsProduct,
 * which starts false.
 */
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProjectsDeliveryInformationParameter
    {
        public int ProductDistributorId { get; set; }
        public int ProjectId { get; set; }
        public bool ProjectContainsProduct { get; set; }
        public MessagedObservableProduct Product { get; set; }
    }
}
