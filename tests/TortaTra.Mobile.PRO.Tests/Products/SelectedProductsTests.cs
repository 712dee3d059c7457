/*
 * Filters the selected-products basket by search text and by chosen deviation filters together,
 * then removes a product and clears the search. This checks that the removal sticks.
 */
using System.Linq;
using PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Services.Filter;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.ViewModels.Products;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.Products
{
    public class SelectedProductsTests
    {
        /// <summary>
        /// The basket shows what the search text and every chosen deviation filter let through; a
        /// removed product stays out when the search is cleared.
        /// </summary>
        [Fact]
        public void The_selection_shows_what_the_search_and_all_chosen_filters_let_through()
        {
            // No services are passed in, and the filtering and removal commands used here run
            // without them.
            var selected = new SelectedProductsViewModel(null, null, null);
            selected.ConfigureView(new SelectedProductsParameter
            {
                Products = new[]
                {
                    new MessagedObservableProduct { ProductDistributorId = 1001, Name = "Gipsplate", Bits = new ProductBits { DOP = true }, HasSds = true },
                    new MessagedObservableProduct { ProductDistributorId = 1002, Name = "Gipssparkel", Bits = new ProductBits { DOP = true } },
                    new MessagedObservableProduct { ProductDistributorId = 1003, Name = "Gipslist", Bits = new ProductBits { DOP = null }, HasSds = true },
                    new MessagedObservableProduct { ProductDistributorId = 1004, Name = "Bjelke", Bits = new ProductBits { DOP = true }, HasSds = true }
                }
            });
            selected.ProductFilters = new FilterService().GetDefaultProductDeviationFilters();
            // Both the declaration-of-performance and the SDS filters are chosen, so a product
            // must pass both.
            foreach (var filter in selected.ProductFilters.Where(f => f.DeviationFilter == DeviationFilter.DeclarationOfPerformance || f.DeviationFilter == DeviationFilter.SDS))
                filter.IsSelected = true;
            // "gips" matches 1001, 1002 and 1003 but not Bjelke. Of those, 1002 has no SDS and
            // 1003's DOP is null, so only 1001 passes.
            selected.SearchText = "gips";

            selected.FilterItemsCommand.Execute(null);
            // The shown ids are captured before the removal changes the list.
            var shown = selected.Products.Select(p => p.ProductDistributorId).ToList();
            selected.RemoveSelectedProductCommand.Execute(1001);
            selected.SearchText = null;
            // With the search cleared, 1004 passes both filters, 1002 and 1003 still fail, and the
            // removed 1001 stays out.
            selected.SearchUpdateCommand.Execute(null);

            Assert.Equal(new[] { 1001 }, shown);
            Assert.Equal(new[] { 1004 }, selected.Products.Select(p => p.ProductDistributorId));
        }
    }
}
