using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.Application.Models.UserInterface
{
    /// <summary>
    /// A sort order offered in a filter bar.
    /// </summary>
    public class SortingFilterModel : FilterModel
    {
        public SortingOption SortingOption { get; set; }
    }
}
