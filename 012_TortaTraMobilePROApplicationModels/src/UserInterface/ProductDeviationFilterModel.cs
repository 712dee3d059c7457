using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.Application.Models.UserInterface
{
    /// <summary>
    /// A product documentation flag offered in a filter bar.
    /// </summary>
    public class ProductDeviationFilterModel : FilterModel
    {
        public DeviationFilter DeviationFilter { get; set; }
    }
}
