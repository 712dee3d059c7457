using System;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.ApplicationModels
{
    /// <summary>
    /// Each screen passes a mode under its own name (in code or, parsed by name, in XAML); the
    /// scan, search, product and sub-project switches route on other names. Each row is a caller's
    /// name and the case its flow must reach.
    /// </summary>
    public class SelectionModeTests
    {
        [Theory]
        [InlineData("None", "ToView")]                   // guest Scan tab
        [InlineData("None", "Open")]                     // guest Search tab
        [InlineData("MultipleSelection", "ToAdd")]       // add-products card, scan
        [InlineData("MultipleSelection", "SelectForAdding")]
        [InlineData("Add", "ToAdd")]                     // basket
        [InlineData("AddToProject", "SelectForAdding")]  // project products tab
        [InlineData("OnlyCreate", "ToCheck")]            // check page, scan
        [InlineData("OnlyCreate", "SelectForChecking")]
        [InlineData("MultipleSelection", "AddProduct")]  // selectable product cell opens the product page
        public void A_products_mode_reaches_its_case(string callerName, string caseName)
        {
            Assert.Equal(Enum.Parse(typeof(ProductsSelectionMode), caseName), Enum.Parse(typeof(ProductsSelectionMode), callerName));
        }

        [Theory]
        [InlineData("List")]
        [InlineData("SingleSelection")]
        [InlineData("Base")]
        public void Opening_a_product_from_a_list_offers_no_submit(string callerName)
        {
            var mode = (ProductsSelectionMode)Enum.Parse(typeof(ProductsSelectionMode), callerName);

            Assert.NotEqual(ProductsSelectionMode.AddProduct, mode);
            Assert.NotEqual(ProductsSelectionMode.CheckProduct, mode);
        }

        [Theory]
        [InlineData("Single", "AddProduct")]             // add-products page
        [InlineData("OnlyCreate", "Check")]              // check page
        [InlineData("ProductRequest", "RequestProductForm")]
        [InlineData("Picture", "AddImage")]
        public void A_projects_mode_reaches_its_case(string callerName, string caseName)
        {
            Assert.Equal(Enum.Parse(typeof(ProjectsSelectionMode), caseName), Enum.Parse(typeof(ProjectsSelectionMode), callerName));
        }
    }
}
