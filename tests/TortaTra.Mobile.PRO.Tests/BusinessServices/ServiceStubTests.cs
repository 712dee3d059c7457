/*
 * Runs ProductService, ProjectService, FavoritesService, PictureService and UserConsentService
 * over their repositories against the API stub on a free port. xUnit makes a new instance per
 * test, so each test gets a new stub and a freshly reset AutoMapper. The assertions pin the ids,
 * names, flags and texts that the stub's data yields after mapping. A change to that data or to
 * the mappings makes them fail. The Mapper collection keeps these tests from running alongside
 * others that reset the static mapper.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Builder;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Business.Services;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.External.Services;
using TortaTra.Mobile.PRO.Data.Services.Repositories;
using TortaTra.Mobile.PRO.Stubs.Api;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.BusinessServices
{
    /// <summary>
    /// The business services over the repositories and the API stub, one call per service family,
    /// checking what the mapping of 002 makes of the answers.
    /// </summary>
    [Collection("Mapper")]
    public class ServiceStubTests : IDisposable
    {
        /// <summary>
        /// A single user id, used for every call that needs one.
        /// </summary>
        private static readonly Guid Ola = Guid.Parse("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// Port 0 lets the operating system choose a port, and the configuration is built from the
        /// address read back from Urls.
        /// </summary>
        private readonly WebApplication _stub = StubServer.Start("http://127.0.0.1:0");
        private readonly Configuration _configuration;
        private readonly ApiConnectService _api;
        private readonly FavoritesRepository _favorites;
        private readonly ProductService _products;
        private readonly ProjectService _projects;

        public ServiceStubTests()
        {
            Mapper.Reset();
            AutoMapper.Configuration.Configure();
            var baseUrl = _stub.Urls.First();
            _configuration = TestConfiguration.ForStub(baseUrl);
            _api = new ApiConnectService(_configuration, new RequestService(new ErrorResolveService(), _configuration));
            // One FavoritesRepository is shared by the product and project services, so both read
            // the same favourites from the stub.
            _favorites = new FavoritesRepository(_api);
            _products = new ProductService(new ProductRepository(_api), _favorites);
            _projects = new ProjectService(new ProjectRepository(_api), _favorites);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task A_search_marks_the_users_favourites_when_asked(bool markFavorites)
        {
            var found = await _products.SearchProductsAsync("gips", 0, 30, true, Ola, null, markFavorites: markFavorites);

            // The ids are sorted before comparing because the result order is not pinned.
            Assert.Equal(new[] { 1001, 1002, 1005, 1006 }, found.Results.Select(p => p.ProductDistributorId).OrderBy(id => id));
            // Product 1001 is a favourite in the stub, but it is flagged only when markFavorites
            // is true.
            Assert.Equal(markFavorites ? new[] { 1001 } : new int[0], found.Results.Where(p => p.IsFavorite).Select(p => p.ProductDistributorId));
        }

        [Fact]
        public async Task The_non_compliance_items_come_as_descriptions_in_the_language_asked()
        {
            // Asking for the United Kingdom gives one English header and value, built from the
            // item's list name and its substance text.
            var descriptions = await _products.GetNonComplianceDetailsForProductAsync(1002, Ola, CountryIndex.UnitedKingdom, null, 100);

            var description = Assert.Single(descriptions);
            Assert.Equal(("Banned list", "CAS 25068-38-6 - Epoxy resin"), (description.Header, description.Value));
        }

        [Fact]
        public async Task The_favourite_products_are_all_flagged_as_favourites()
        {
            var favorites = new FavoritesService(_favorites);
            // This adds 1003 to the stub's favourites. The list read back then holds the existing
            // favourite 1001 plus 1003.
            Assert.True(await favorites.AddProductToFavoritesAsync(Ola, 1003, null));

            var products = (await favorites.GetAllFavoriteProductsAsync(Ola, null)).ToList();

            Assert.Equal(new[] { 1001, 1003 }, products.Select(p => p.ProductDistributorId).OrderBy(id => id));
            // Every product that comes back from the favourites call is flagged, whatever the stub
            // sends.
            Assert.All(products, p => Assert.True(p.IsFavorite));
            Assert.Contains(products, p => p.Name == "Konstruksjonsvirke 48x198 C24");
        }

        [Fact]
        public async Task The_user_projects_come_with_their_location_and_allow_actions()
        {
            var projects = await _projects.GetUserProjectsAsync(Ola, 1, null);

            // Single with a predicate also fails if more than one project has id 100.
            var school = Assert.Single(projects.Items, p => p.Id == 100);
            Assert.Equal(("Nordbyen skole", 59.9226, true), (school.Name, school.Location.Latitude, school.AllowActions));
        }

        [Fact]
        public async Task A_project_picture_comes_with_its_urls_and_is_renamed()
        {
            var picture = Assert.Single(await _projects.GetProjectPicturesAsync(100, null), p => p.Id == 1);
            // Both URLs must come back absolute after mapping.
            Assert.True(picture.ImageUrl.IsAbsoluteUri && picture.ThumbnailUrl.IsAbsoluteUri);

            picture.Name = "Fasade nord 2";
            // The rename goes through PictureService while the read below goes through
            // ProjectService, so this also shows that both reach the same stored picture.
            Assert.True(await new PictureService(new PictureRepository(_api)).UpdatePictureAsync(Ola, picture, null));

            Assert.Equal("Fasade nord 2", (await _projects.GetProjectPictureAsync(picture.Id, null)).Name);
        }

        [Fact]
        public async Task An_accepted_consent_is_no_longer_missing()
        {
            // Consents go through their own UserConsentApiService on the same configuration rather
            // than through ApiConnectService.
            var consents = new UserConsentService(new UserConsentRepository(new UserConsentApiService(_configuration, new RequestService(new ErrorResolveService(), _configuration))));
            var privacy = Assert.Single(await consents.GetMissingConsentForUserAsync("ola.nordmann@example.no", "nb-NO"), c => c.VersionId == "nb-privacy-1");
            // The privacy version is missing before consent and is marked required.
            Assert.True(privacy.IsRequired);

            Assert.True(await consents.SetConsentAsync("ola.nordmann@example.no", "Ola Nordmann", "ola.nordmann@example.no", "127.0.0.1",
                new[] { new VersionConsent { VersionId = privacy.VersionId, IsAccepted = true } }));

            // Once the acceptance is sent, the same query no longer lists that version.
            Assert.DoesNotContain(await consents.GetMissingConsentForUserAsync("ola.nordmann@example.no", "nb-NO"), c => c.VersionId == "nb-privacy-1");
        }

        public void Dispose()
        {
            // The stub is stopped first and then disposed, releasing its port before the next test
            // starts another.
            _stub.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_stub).Dispose();
        }
    }
}
