/*
 * Maps data models from the service layer through the static AutoMapper configuration and compares
 * several mapped members in one assert by tuple equality. The constructor resets and configures
 * the Mapper, and because xUnit builds a new instance per test, this happens before every test.
 * The theories cover optional input: a project with or without coordinates, and document data with
 * or without a pipe, or null.
 */
using System;
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Models.Entities;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.Mapping
{
    /// <summary>
    /// The AutoMapper configuration of 002: Configure() asserts that every map is valid, then
    /// service data maps to business and screen models as the services and view models map it.
    /// The static Mapper takes one Initialize per process, so every test class that configures it
    /// is in the "Mapper" collection and resets it first.
    /// </summary>
    [Collection("Mapper")]
    public class ConfigurationTests
    {
        public ConfigurationTests()
        {
            // Reset is required because the Mapper accepts only one Initialize per process, and
            // other tests in the collection configure it too.
            Mapper.Reset();
            AutoMapper.Configuration.Configure();
        }

        [Fact]
        public void A_product_maps_to_a_selectable_screen_product_that_allows_actions()
        {
            var data = new ProductData { ProductDistributorId = 1001, Name = "Gipsplate 13 mm", Gtin = "7041234567894", Bits = new ProductBitsData(), CountryIndex = CountryIndex.Norway };

            var product = Mapper.Map<Product>(data);
            // The business product is mapped a second time, into the screen wrapper, so the test
            // covers the whole chain a view model uses.
            var selectable = Mapper.Map<SelectableData<ObservableProduct>>(product);

            Assert.Equal((1001, "Gipsplate 13 mm", "7041234567894", CountryIndex.Norway), (product.ProductDistributorId, product.Name, product.Gtin, product.CountryIndex));
            Assert.False(product.IsFavorite);
            Assert.Equal("Gipsplate 13 mm", selectable.Data.Name);
            Assert.True(selectable.Data.AllowActions);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void A_project_has_a_location_only_with_coordinates(bool withCoordinates)
        {
            // Coordinates are optional, and without them the project gets no location.
            var data = new ProjectData { Id = 100, Name = "Bjørvika", SubprojectsCount = 2, FullAddress = "Operagata 1, Oslo", Coordinates = withCoordinates ? new GeoAddressData { Latitude = 59.9, Longitude = 10.75 } : null };

            var project = Mapper.Map<ProjectMainInfo>(data);

            Assert.Equal((100, "Bjørvika", 2, true), (project.Id, project.Name, project.SubprojectsCount, project.AllowActions));
            // Without coordinates, Location is null and the null-conditional gives null. With
            // them, the address comes from FullAddress.
            Assert.Equal(withCoordinates ? "Operagata 1, Oslo" : null, project.Location?.Address);
            Assert.Equal(withCoordinates ? 10.75 : (double?)null, project.Location?.Longitude);
        }

        /// <summary>
        /// "docs/plan.pdf|pdf" splits at the pipe into path and extension, and "Plan|SDS" into name
        /// and type. Without a pipe, both halves take the whole string. Null data with an empty
        /// name gives all nulls.
        /// </summary>
        [Theory]
        [InlineData("docs/plan.pdf|pdf", "Plan|SDS", "docs/plan.pdf", "pdf", "Plan", "SDS")]
        [InlineData("docs/plan.pdf", "Plan", "docs/plan.pdf", "docs/plan.pdf", "Plan", "Plan")]
        [InlineData(null, "", null, null, null, null)]
        public void A_project_document_splits_data_and_name(string data, string name, string path, string extension, string documentName, string type)
        {
            // The project's Id arrives as the document's KortId.
            var document = Mapper.Map<Document>(new ProjectData { Id = 7, Data = data, Name = name });

            Assert.Equal((7, path, extension, documentName, type), (document.KortId, document.Path, document.FileExtension, document.Name, document.Type));
        }

        [Fact]
        public void A_contact_keeps_its_id_and_country()
        {
            // A fixed GUID, so the assert compares a known value.
            var id = Guid.Parse("11111111-1111-1111-1111-111111111111");

            var contact = Mapper.Map<Contact>(new ContactData { ContactId = id, CountryIndex = CountryIndex.Norway });

            Assert.Equal((id, CountryIndex.Norway), (contact.ContactId, contact.CountryIndex));
        }
    }
}
