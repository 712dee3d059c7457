using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Filter
{
    /// <summary>
    /// The filter and sort options offered on product and document lists.
    /// </summary>
    public interface IFilterService
    {
        IEnumerable<ProductDeviationFilterModel> GetDefaultProductDeviationFilters();
        IEnumerable<SortingFilterModel> GetDefaultSortingFilters();
        IEnumerable<SortingFilterModel> GetDocumentSortingFilters();
        IEnumerable<DocumentTypeFilterModel> GetDocumentFilters();
    }
}
