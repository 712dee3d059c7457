/*
 * Supplies fixed option lists for filter and sort pickers. Each entry pairs a localized label from
 * Resources with the enum value that drives the actual filtering or sorting. Every call builds a
 * new list, so a caller that changes its copy does not affect any other caller. Product deviation
 * filters and document type filters use separate enums, even though both offer SDS and DoP.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Application.Services.Filter
{
    public class FilterService : IFilterService
    {
        /// <summary>
        /// Returns four entries in initializer order: DoP, eco label, assembly instructions and
        /// SDS.
        /// </summary>
        public IEnumerable<ProductDeviationFilterModel> GetDefaultProductDeviationFilters()
        {
            return new List<ProductDeviationFilterModel>
            {
                new ProductDeviationFilterModel { Name = Resources.Resources.DoP, DeviationFilter = DeviationFilter.DeclarationOfPerformance },
                new ProductDeviationFilterModel { Name = Resources.Resources.EcoLabel, DeviationFilter = DeviationFilter.EcoLabel },
                new ProductDeviationFilterModel { Name = Resources.Resources.AssemblyInstructions, DeviationFilter = DeviationFilter.AssemblyInstructions },
                new ProductDeviationFilterModel { Name = Resources.Resources.SDS, DeviationFilter = DeviationFilter.SDS }
            };
        }

        /// <summary>
        /// Offers alphabetical ordering only, with no date options.
        /// </summary>
        public IEnumerable<SortingFilterModel> GetDefaultSortingFilters()
        {
            return new List<SortingFilterModel>
            {
                new SortingFilterModel{Name = Resources.Resources.AtoZSort, SortingOption = SortingOption.AtoZ},
                new SortingFilterModel{Name = Resources.Resources.ZtoASort, SortingOption = SortingOption.ZtoA}
            };
        }

        /// <summary>
        /// Reuses the AtoZ and ZtoA values from the default list under different labels and adds
        /// newest-first and oldest-first date sorting, for four options in all.
        /// </summary>
        public IEnumerable<SortingFilterModel> GetDocumentSortingFilters()
        {
            return new List<SortingFilterModel>
            {
                new SortingFilterModel{Name = Resources.Resources.NameAtoZ, SortingOption = SortingOption.AtoZ},
                new SortingFilterModel{Name = Resources.Resources.NameZtoA, SortingOption = SortingOption.ZtoA},
                new SortingFilterModel{Name = Resources.Resources.DateNewest, SortingOption = SortingOption.DateNewest},
                new SortingFilterModel{Name = Resources.Resources.DateOldest, SortingOption = SortingOption.DateOldest}
            };
        }

        /// <summary>
        /// Here DoP maps to DocumentType.DeclarationOfPerformance rather than the DeviationFilter
        /// value, and SDS comes first.
        /// </summary>
        public IEnumerable<DocumentTypeFilterModel> GetDocumentFilters()
        {
            return new List<DocumentTypeFilterModel>
            {
                new DocumentTypeFilterModel { Name = Resources.Resources.SDS, DocumentType = DocumentType.SDS },
                new DocumentTypeFilterModel { Name = Resources.Resources.DoP, DocumentType = DocumentType.DeclarationOfPerformance },
                new DocumentTypeFilterModel { Name = Resources.Resources.Other, DocumentType = DocumentType.Other }
            };
        }
    }
}
