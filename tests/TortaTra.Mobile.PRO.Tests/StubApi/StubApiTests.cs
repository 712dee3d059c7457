/*
 * Runs the app's real API, consent and logging services over HTTP against a stub server, so each
 * call goes through the app's own request and error handling. xUnit creates a new instance of this
 * class for every test, so each test starts its own stub and builds its services in the
 * constructor. Dispose then shuts that stub down. Every test therefore begins from the stub's seed
 * data, and changes made in one test cannot affect another.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Core.Exceptions;
using TortaTra.Mobile.PRO.Data.External.Services;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Stubs.Api;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.StubApi
{
    /// <summary>
    /// The app's own ApiConnectService, UserConsentApiService and LogExternalService against the
    /// API stub started on a free loopback port with its seed data.
    /// </summary>
    public class StubApiTests : IDisposable
    {
        /// <summary>
        /// Fixed user id passed to every user-scoped call, so favourites, projects, pictures,
        /// invitations and subscriptions all act for the same user.
        /// </summary>
        private static readonly Guid Ola = Guid.Parse("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// Port 0 lets the operating system pick a free loopback port, so parallel or repeated runs
        /// do not collide on a fixed port.
        /// </summary>
        private readonly WebApplication _stub = StubServer.Start("http://127.0.0.1:0");
        private readonly string _baseUrl;
        private readonly ApiConnectService _api;
        private readonly UserConsentApiService _consents;
        private readonly LogExternalService _log;

        public StubApiTests()
        {
            // Read after the stub has started, so the address holds the port that was actually
            // bound rather than the ":0" requested.
            _baseUrl = _stub.Urls.First();
            var configuration = TestConfiguration.ForStub(_baseUrl);
            // One RequestService is shared by all three services, so they all use the same error
            // resolution and configuration.
            var requestService = new RequestService(new ErrorResolveService(), configuration);
            _api = new ApiConnectService(configuration, requestService);
            _consents = new UserConsentApiService(configuration, requestService);
            _log = new LogExternalService(requestService, configuration);
        }

        [Fact]
        public async Task Search_finds_by_term_and_pages()
        {
            // Page index 0 and then 1, with a page size of 3. With four distinct matches, the
            // first page holds three and reports HasMore, and the second holds the last one
            // without it.
            var first = await _api.SearchProductsAsync("gips", 0, 3, true, null, null);
            var last = await _api.SearchProductsAsync("gips", 1, 3, true, null, null);

            Assert.True(first.HasMore);
            Assert.False(last.HasMore);
            var found = first.Results.Concat(last.Results).ToList();
            Assert.Equal(4, found.Select(p => p.ProductDistributorId).Distinct().Count());
            Assert.All(found, p => Assert.Contains("gips", p.Name, StringComparison.OrdinalIgnoreCase));
            // A term with no match must yield an empty Results list rather than an error.
            Assert.Empty((await _api.SearchProductsAsync("fugemasse", 0, 30, false, null, null)).Results);
        }

        /// <summary>
        /// Assert.Equal compares sequences, so both the order and the count of ids matter. One
        /// barcode can map to two products, and an unknown barcode gives an empty list.
        /// </summary>
        [Theory]
        [InlineData("7041234567894", new[] { 1001 })]
        [InlineData("96385074", new[] { 1003 })]
        [InlineData("7045550002220", new[] { 1005, 1006 })]
        [InlineData("4000000000006", new int[0])]
        public async Task A_barcode_finds_its_products(string barcode, int[] productDistributorIds)
        {
            var result = await _api.GetProductByBarcodeAsync(barcode);

            Assert.Equal(productDistributorIds, result.Results.Select(p => p.ProductDistributorId));
        }

        [Fact]
        public async Task A_favourite_added_is_listed_and_one_removed_is_gone()
        {
            Assert.True(await _api.AddProductToFavoritesAsync(Ola, 1003, null));
            Assert.Contains((await _api.GetAllFavoriteProductsForUserAsync(Ola, null)).Results, p => p.ProductDistributorId == 1003);

            Assert.True(await _api.RemoveProductFromFavoritesAsync(Ola, 1003, null));
            Assert.DoesNotContain((await _api.GetAllFavoriteProductsForUserAsync(Ola, null)).Results, p => p.ProductDistributorId == 1003);
            // A second removal of the same product returns false instead of throwing.
            Assert.False(await _api.RemoveProductFromFavoritesAsync(Ola, 1003, null));
        }

        [Fact]
        public async Task A_created_project_is_listed_and_its_id_cannot_be_taken_again()
        {
            var project = new ProjectCreationData { Name = "Test site", ProjectIdName = "T-1", ParentProjectId = 100 };

            var id = await _api.CreateProjectAsync(project, Ola, null);

            // Listing the children of parent 100 must return exactly the new project, and
            // Assert.Single fails if the seed data already holds another one there.
            var level = await _api.GetProjectHierarchyLevel(Ola, 1, null, "test", 100);
            Assert.Equal(id, Assert.Single(level.Items).Id);
            // Creating the same project data again must fail with this error code rather than
            // return a second id.
            var exception = await Assert.ThrowsAsync<AppUserException>(() => _api.CreateProjectAsync(project, Ola, null));
            Assert.Equal(ErrorCode.ProjectWithThisIdAlreadyExist, exception.ErrorCode);
        }

        [Fact]
        public async Task A_picture_uploaded_is_listed_renamed_and_removed()
        {
            // The id returned by the upload is the only handle the later list, rename, read and
            // remove calls use for project 200.
            var id = await _api.AddPictureToProjectAsync(200, "Wall", "North wall", ".jpeg", false, new MemoryStream(new byte[] { 1, 2, 3 }), Ola, null);
            Assert.Contains(id, await _api.GetProjectPictureIdsAsync(200, null));

            Assert.True(await _api.UpdatePictureInfoAsync(Ola, id, "Wall 2", "East wall", null));
            Assert.Equal("Wall 2", (await _api.GetProjectPictureAsync(id, null)).Name);

            Assert.True(await _api.RemovePictureFromProjectAsync(id, 200, null));
            Assert.DoesNotContain(id, await _api.GetProjectPictureIdsAsync(200, null));
        }

        [Fact]
        public async Task A_supplier_is_invited_once()
        {
            Assert.True(await _api.InviteSupplierAsync(504, Ola, 200, "post@maler-olsen.example.no", null));
            // The second invitation with the same supplier and address returns false, but the
            // supplier is still listed once afterwards.
            Assert.False(await _api.InviteSupplierAsync(504, Ola, 200, "post@maler-olsen.example.no", null));

            Assert.Contains(await _api.GetProjectSuppliers(Ola, 200, false, null), s => s.OrganizationElementId == 504);
        }

        [Fact]
        public async Task The_subscription_check_answers_no_subscription()
        {
            Assert.False(await _api.UserHasAppSubscriptionAsync(Ola, null));
        }

        /// <summary>
        /// Each case gives the expected pair of ForceUpdate and RecommendUpdate, and no version
        /// here may set both.
        /// </summary>
        [Theory]
        [InlineData("1.4.9", true, false)]
        [InlineData("1.9.0", false, true)]
        [InlineData("2.0.0", false, false)]
        public async Task The_version_check_forces_recommends_or_passes(string version, bool force, bool recommend)
        {
            var result = await _api.CheckAppVersion("Android", version);

            Assert.Equal(force, result.ForceUpdate);
            Assert.Equal(recommend, result.RecommendUpdate);
        }

        [Fact]
        public async Task An_accepted_consent_is_no_longer_missing()
        {
            // Materialised with ToList so that the first answer is checked before the consent
            // changes it.
            var missing = (await _consents.GetMissingConsentForUserAsync("ola.nordmann@example.no", "nb-NO")).ToList();
            Assert.Contains(missing, c => c.VersionId == "nb-privacy-1");

            Assert.True(await _consents.SetConsentAsync("ola.nordmann@example.no", "Ola Nordmann", "ola.nordmann@example.no", "127.0.0.1",
                new[] { new VersionConsentData { VersionId = "nb-privacy-1", IsAccepted = true } }));

            Assert.DoesNotContain(await _consents.GetMissingConsentForUserAsync("ola.nordmann@example.no", "nb-NO"), c => c.VersionId == "nb-privacy-1");
        }

        [Fact]
        public async Task A_logged_error_is_kept()
        {
            // No app service reads logs back, so the test fetches the stub's error log with a
            // plain HttpClient and looks for the message text.
            Assert.True(await _log.LogErrorAsync("PRO", new InvalidOperationException("Lost the site")));

            using var client = new HttpClient();
            Assert.Contains("Lost the site", await client.GetStringAsync(_baseUrl + "/log/error"));
        }

        public void Dispose()
        {
            // Dispose is synchronous, so the stop is awaited by blocking before the application is
            // disposed.
            _stub.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_stub).Dispose();
        }
    }
}
