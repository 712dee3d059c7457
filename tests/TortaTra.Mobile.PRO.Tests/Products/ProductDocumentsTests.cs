/*
 * Loads a product's documents from a Recorder fake of IProductService and applies each sort option
 * through the view model's commands. It then searches and checks that the filtered list keeps the
 * chosen order. The commands are cast to IAsyncCommand so the test can await them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Services.Filter;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Tests.StartAndAccount;
using TortaTra.Mobile.PRO.ViewModels.Products;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.Products
{
    /// <summary>
    /// A product's documents tab: sorted by the chosen order, searched without losing it.
    /// </summary>
    public class ProductDocumentsTests
    {
        [Theory]
        [InlineData(SortingOption.NameAtoZ, "Bjelke,Gipsplate,Sikkerhetsdatablad")]
        [InlineData(SortingOption.NameZtoA, "Sikkerhetsdatablad,Gipsplate,Bjelke")]
        [InlineData(SortingOption.DateNewest, "Bjelke,Gipsplate,Sikkerhetsdatablad")]
        [InlineData(SortingOption.DateOldest, "Sikkerhetsdatablad,Gipsplate,Bjelke")]
        public async Task Documents_keep_the_chosen_order_while_searched(SortingOption option, string expected)
        {
            // The fake answers every call with the same three documents. " bjelke" has a leading
            // space and a lower-case b, which is why the sorted names are trimmed and compared
            // ignoring case. By date, Bjelke (2021) is newest and Sikkerhetsdatablad (2019)
            // oldest.
            var products = Recorder<IProductService>.Create(out _, (name, args) => new List<Document>
            {
                new Document { Name = "Gipsplate", RevisionDate = new DateTime(2020, 1, 1) },
                new Document { Name = " bjelke", RevisionDate = new DateTime(2021, 1, 1) },
                new Document { Name = "Sikkerhetsdatablad", RevisionDate = new DateTime(2019, 1, 1) }
            });
            var documents = new ProductDocumentsViewModel(products, new FilterService());
            // The product must be configured before OnViewAppearing, which is where the documents
            // get loaded.
            documents.ConfigureView(new ProductDetailsParameter { Product = new MessagedObservableProduct { ProductDistributorId = 1001 } });
            documents.OnViewAppearing(null, EventArgs.Empty);

            // The option is marked in the list first, and the changed command then applies
            // whichever option is selected.
            documents.SortingOptions.Single(o => o.SortingOption == option).IsSelected = true;
            await ((IAsyncCommand)documents.SortingOptionChangedCommand).ExecuteAsync(null);
            var sorted = string.Join(",", documents.Documents.Select(d => d.Name.Trim()));
            // "S" keeps Gipsplate and Sikkerhetsdatablad, which matches Gipsplate's lower-case s
            // as well, and drops bjelke.
            await ((IAsyncCommand)documents.SearchChangedCommand).ExecuteAsync("S");

            Assert.Equal(expected, sorted, ignoreCase: true);
            // The expected searched list is the sorted one with Bjelke removed from wherever it
            // stood.
            Assert.Equal(expected.Replace("Bjelke,", "").Replace(",Bjelke", ""), string.Join(",", documents.Documents.Select(d => d.Name)));
        }
    }
}
