using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Services.Filter;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services.Documents;
using TortaTra.Mobile.PRO.ViewModels.Products;
using Xunit;
using DocumentType = TortaTra.Mobile.PRO.Core.Enums.DocumentType;

namespace TortaTra.Mobile.PRO.Tests.Products
{
    /// <summary>
    /// The product's lists: its documents sorted and searched, the kinds of document the app opens
    /// itself, and the selection narrowed by search text and deviation filters.
    /// </summary>
    public class ProductListTests
    {
        [Theory]
        [InlineData(SortingOption.NameAtoZ, "Bjelke,Gipsplate,Sikkerhetsdatablad")]
        [InlineData(SortingOption.NameZtoA, "Sikkerhetsdatablad,Gipsplate,Bjelke")]
        [InlineData(SortingOption.DateNewest, "Bjelke,Gipsplate,Sikkerhetsdatablad")]
        [InlineData(SortingOption.DateOldest, "Sikkerhetsdatablad,Gipsplate,Bjelke")]
        public async Task Documents_keep_the_chosen_order_while_searched(SortingOption option, string expected)
        {
            var products = Fake<IProductService>.Of();
            products.Answers[nameof(IProductService.GetProductDocumentsAsync)] = new List<Document>
            {
                new Document { Name = "Gipsplate", RevisionDate = new DateTime(2020, 1, 1) },
                new Document { Name = " bjelke", RevisionDate = new DateTime(2021, 1, 1) },
                new Document { Name = "Sikkerhetsdatablad", RevisionDate = new DateTime(2019, 1, 1) }
            };
            var documents = new ProductDocumentsViewModel(products.Object, new FilterService());
            documents.ConfigureView(new ProductDetailsParameter { Product = new MessagedObservableProduct { ProductDistributorId = 1001 } });
            documents.OnViewAppearing(null, EventArgs.Empty);

            documents.SortingOptions.Single(o => o.SortingOption == option).IsSelected = true;
            await ((IAsyncCommand)documents.SortingOptionChangedCommand).ExecuteAsync(null);
            var sorted = string.Join(",", documents.Documents.Select(d => d.Name.Trim()));
            await ((IAsyncCommand)documents.SearchChangedCommand).ExecuteAsync("S");

            Assert.Equal(expected, sorted, ignoreCase: true);
            Assert.Equal(expected.Replace("Bjelke,", "").Replace(",Bjelke", ""), string.Join(",", documents.Documents.Select(d => d.Name)));
        }

        /// <summary>
        /// Documents carry their extension without a dot; images, PDF, Word and Excel files open
        /// in the app, others go to another app.
        /// </summary>
        [Theory]
        [InlineData("pdf", DocumentType.PDF)]
        [InlineData(".DOCX", DocumentType.Word)]
        [InlineData("plan.xlsx", DocumentType.Excel)]
        [InlineData("jpeg", DocumentType.Image)]
        [InlineData("dwg", DocumentType.Unknown)]
        [InlineData(null, DocumentType.Unknown)]
        public void The_extension_tells_how_a_document_opens(string extension, DocumentType type)
        {
            var service = new DocumentService(null, null, null, null);

            Assert.Equal(type, service.GetDocumentFileType(new Document { FileExtension = extension }));
        }

        [Fact]
        public void The_selection_shows_what_the_search_and_all_chosen_filters_let_through()
        {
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
            foreach (var filter in selected.ProductFilters.Where(f => f.DeviationFilter == DeviationFilter.DeclarationOfPerformance || f.DeviationFilter == DeviationFilter.SDS))
                filter.IsSelected = true;
            selected.SearchText = "gips";

            selected.FilterItemsCommand.Execute(null);
            var shown = selected.Products.Select(p => p.ProductDistributorId).ToList();
            selected.RemoveSelectedProductCommand.Execute(1001);
            selected.SearchText = null;
            selected.SearchUpdateCommand.Execute(null);

            Assert.Equal(new[] { 1001 }, shown);
            Assert.Equal(new[] { 1004 }, selected.Products.Select(p => p.ProductDistributorId));
        }
    }
}
