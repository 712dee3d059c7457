/*
 * Passes a project, a product, and whether that project already contains the product, to a
 * feedback page.
 */
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Entities;

namespace PRO.NavigationParameters
{
    public class ProjectFeedbackParameter
    {
        public ProjectMainInfo Project { get; set; }

        public MessagedObservableProduct Product { get; set; }

        public bool ProjectContainsProduct { get; set; }
    }
}
