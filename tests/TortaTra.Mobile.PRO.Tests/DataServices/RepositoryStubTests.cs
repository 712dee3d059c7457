/*
 * Runs each repository against an in-process API stub on an OS-chosen loopback port, with its mail
 * server on a separately probed free port. xUnit builds a new instance for each test, so the
 * constructor starts a new stub and a new Configuration, and Dispose stops them. Results are read
 * back through the repository itself or through the stub's read-back endpoints over a plain
 * HttpClient.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Data.External.Services;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using TortaTra.Mobile.PRO.Data.Services.Repositories;
using TortaTra.Mobile.PRO.Stubs.Api;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.DataServices
{
    /// <summary>
    /// The repositories over the API stub and its mail server, one call per API family.
    /// </summary>
    public class RepositoryStubTests : IDisposable
    {
        /// <summary>
        /// This fixed contact id is sent as the signed-in user in every call, and the assertions
        /// expect the stub's data under it.
        /// </summary>
        private static readonly Guid Ola = Guid.Parse("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// A field initializer runs before the constructor, so the port is already known when the
        /// stub is started with it.
        /// </summary>
        private readonly int _smtpPort = FreePort();
        private readonly WebApplication _stub;
        private readonly string _baseUrl;
        private readonly Configuration _configuration;
        private readonly ApiConnectService _api;
        private readonly HttpClient _client = new HttpClient();

        public RepositoryStubTests()
        {
            // Port 0 lets the OS choose the HTTP port, and the real address is then read back from
            // Urls.
            _stub = StubServer.Start("http://127.0.0.1:0", _smtpPort);
            _baseUrl = _stub.Urls.First();
            _configuration = TestConfiguration.ForStub(_baseUrl);
            // The mail test later changes Port on this instance, and no other test sees that
            // because each test builds its own Configuration.
            _configuration.SMTP = new SmtpConfiguration { Host = "127.0.0.1", Port = _smtpPort, CustomerSupportEmail = "support@tortatra.example.no" };
            _api = new ApiConnectService(_configuration, new RequestService(new ErrorResolveService(), _configuration));
        }

        /// <summary>
        /// Binds a listener to port 0 so that the OS assigns an unused port, reads that number, and
        /// stops the listener so the caller can bind the port.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public async Task Products_are_searched_and_their_details_read()
        {
            var products = new ProductRepository(_api);

            var found = await products.SearchProductsAsync("gips", 0, 30, true, null, null, default);

            Assert.Contains(found.Results, p => p.ProductDistributorId == 1001);
            Assert.Equal("Gipsplate Standard 12,5 mm", (await products.GetProductInfoAsync(Ola, 1001)).Name);
        }

        [Fact]
        public async Task A_favourite_added_is_listed()
        {
            var favorites = new FavoritesRepository(_api);

            Assert.True(await favorites.AddProductToFavoritesAsync(Ola, 1003, null));

            Assert.Contains((await favorites.GetAllFavoriteProductsForUserAsync(Ola, null)).Results, p => p.ProductDistributorId == 1003);
        }

        [Fact]
        public async Task The_user_projects_come_in_the_asked_order()
        {
            var projects = await new ProjectRepository(_api).GetUserProjectsAsync(Ola, 1, null, null, null, ProjectHierarchyOrderByEnum.Name, true);

            Assert.Equal(new[] { 100, 200 }, projects.Items.Select(p => p.Id));
        }

        [Fact]
        public async Task A_picture_added_to_a_project_is_renamed_and_a_nameless_one_refused()
        {
            var projects = new ProjectRepository(_api);
            var pictures = new PictureRepository(_api);
            // The call returns the new picture's id as a nullable, and .Value below fails the test
            // if the stub gave none.
            var id = await projects.AddPictureToProjectAsync(200, "Wall", "North wall", ".jpeg", false, new MemoryStream(new byte[] { 1, 2, 3 }), Ola, null);

            Assert.True(await pictures.UpdatePictureAsync(Ola, new PictureData { Id = id.Value, Name = "Wall 2", Description = "East wall" }, null));

            Assert.Equal("Wall 2", (await projects.GetProjectPictureAsync(id.Value, null)).Name);
            // A name of only whitespace counts as missing, and the repository throws
            // ArgumentNullException for it.
            await Assert.ThrowsAsync<ArgumentNullException>(() => pictures.UpdatePictureAsync(Ola, new PictureData { Id = id.Value, Name = " ", Description = "East wall" }, null));
        }

        [Fact]
        public async Task The_consents_for_registering_users_are_read()
        {
            var consents = new UserConsentRepository(new UserConsentApiService(_configuration, new RequestService(new ErrorResolveService(), _configuration)));

            Assert.Contains(await consents.GetAllConsentsForRegisteringUsersAsync("nb-NO"), c => c.VersionId == "nb-terms-1");
        }

        [Fact]
        public async Task An_error_is_logged()
        {
            var log = new LogRepository(new LogExternalService(new RequestService(new ErrorResolveService(), _configuration), _configuration));

            Assert.True(await log.LogErrorAsync("PRO", "Lost the site", "InvalidOperationException", null));

            // The stub lists logged errors at /log/error, so finding the message text there shows
            // that the call reached it.
            Assert.Contains("Lost the site", await _client.GetStringAsync(_baseUrl + "/log/error"));
        }

        [Fact]
        public async Task Feedback_mail_reaches_the_mail_server_and_a_failed_send_answers_false()
        {
            var email = new EmailRepository(_configuration);

            Assert.True(await email.SendEmailAsync("ola.nordmann@example.no", _configuration.SMTP.CustomerSupportEmail, "Scanner", "The scan is slow."));
            Assert.Contains("The scan is slow.", await _client.GetStringAsync(_baseUrl + "/mail"));

            // A newly probed port has no listener, so the send fails and SendEmailAsync answers
            // false rather than throwing.
            _configuration.SMTP.Port = FreePort();
            Assert.False(await email.SendEmailAsync("ola.nordmann@example.no", _configuration.SMTP.CustomerSupportEmail, "Scanner", "Again."));
        }

        public void Dispose()
        {
            _client.Dispose();
            // The stub's host is stopped and then disposed, so it has ended before the next test's
            // instance starts its own.
            _stub.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_stub).Dispose();
        }
    }
}
