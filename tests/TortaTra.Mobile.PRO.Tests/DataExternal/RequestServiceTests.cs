/*
 * Runs RequestService against a local HttpListener on a free loopback port. The constructor starts
 * the listener and a background loop before building the service. Each test builds its URL with
 * Answer, which puts the wanted status and body in the query string. The loop answers with them
 * and stores the received Authorization header in _lastAuthorization, which a test reads once its
 * awaited call has returned. Dispose stops the listener and deletes the temporary settings file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Settings;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Core.Exceptions;
using TortaTra.Mobile.PRO.Data.External.Services;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.DataExternal
{
    /// <summary>
    /// RequestService against a local listener that answers each request with the status and body
    /// named in its query (without a body, the Authorization header it was sent, as JSON), and
    /// keeps that header.
    /// </summary>
    public class RequestServiceTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _baseUrl;
        private readonly RequestService _requestService;
        /// <summary>
        /// Holds only the header of the latest request, so the concurrent test reads each token
        /// from its own response body instead.
        /// </summary>
        private string _lastAuthorization;

        public RequestServiceTests()
        {
            // No signed-in user is stored, so a passed token goes out unchanged.
            CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

            // Binding to port 0 lets the system pick a free port; stopping the probe frees that
            // port for the HttpListener prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _baseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();

            _listener.Prefixes.Add(_baseUrl);
            _listener.Start();
            // The answer loop is started but never awaited; it serves every request made during
            // the test.
            _ = Task.Run(AnswerAsync);

            var configuration = TestConfiguration.ForStub(null);

            _requestService = new RequestService(new ErrorResolveService(), configuration);
        }

        private async Task AnswerAsync()
        {
            // IsListening is checked before each wait for a request, and turns false once Dispose
            // calls Stop.
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                _lastAuthorization = context.Request.Headers["Authorization"];

                // Answer always adds a body parameter, so the header is echoed only for URLs built
                // without one, as in the concurrent test. For example, "Bearer token-3" is sent
                // back as a JSON string, and a missing header as null.
                var body = Encoding.UTF8.GetBytes(context.Request.QueryString["body"] ?? JsonConvert.SerializeObject(_lastAuthorization));
                // Every URL in these tests carries a status; without one int.Parse would throw.
                context.Response.StatusCode = int.Parse(context.Request.QueryString["status"]);
                await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private Uri Answer(int status, string body = "") =>
            new Uri($"{_baseUrl}?status={status}&body={Uri.EscapeDataString(body)}");

        [Fact]
        public async Task A_not_found_answer_throws_unless_the_caller_tolerates_it()
        {
            await Assert.ThrowsAsync<ObjectNotFoundException>(() => _requestService.GetDataAsync<string>(Answer(404)));

            // With throwOnNotFound off, a 404 with an empty body yields default(string), which is
            // null.
            Assert.Null(await _requestService.GetDataAsync<string>(Answer(404), throwOnNotFound: false));
        }

        [Theory]
        [InlineData(400, "{\"Message\":5043}", ErrorCode.ProjectWithThisIdAlreadyExist)]
        [InlineData(404, "{\"Message\":5042}", ErrorCode.ThisSDSDoesNotExistsYouCanScanANew)]
        public async Task An_error_code_with_a_message_becomes_an_AppUserException(int status, string body, ErrorCode errorCode)
        {
            // Even with throwOnNotFound off, a 404 whose message carries a known code still
            // throws.
            var exception = await Assert.ThrowsAsync<AppUserException>(() => _requestService.GetDataAsync<string>(Answer(status, body), throwOnNotFound: false));

            Assert.Equal(errorCode, exception.ErrorCode);
            Assert.Equal(new ErrorResolveService().GetErrorMessageByCode(errorCode), exception.UserFriendlyMessage);
            Assert.False(string.IsNullOrEmpty(exception.UserFriendlyMessage));
        }

        [Theory]
        [InlineData("{\"Message\":1234}", "API returned unsuccessful response with error code - 1234")]
        [InlineData("not json", "Error occured while calling")]
        [InlineData("{\"Message\":0}", "Error occured while calling")]
        public async Task Other_error_answers_throw_a_plain_exception(string body, string message)
        {
            // A 500 answer with an unknown code, non-JSON text or code 0 each fall to a plain
            // Exception, told apart by its message prefix.
            var exception = await Assert.ThrowsAsync<Exception>(() => _requestService.PostDataAsync<int>(Answer(500, body), new { }));

            Assert.StartsWith(message, exception.Message);
        }

        [Theory]
        [InlineData(5043, ErrorCode.ProjectWithThisIdAlreadyExist)]
        [InlineData(1234, null)]
        public void Only_known_numbers_parse_to_an_error_code(int number, ErrorCode? errorCode)
        {
            Assert.Equal(errorCode, new ErrorResolveService().ParseErrorCode(number));
        }

        [Fact]
        public async Task The_bearer_token_goes_only_with_the_call_that_passes_it()
        {
            Assert.Equal(7, await _requestService.GetDataAsync<int>(Answer(200, "7"), "token-1"));
            Assert.Equal("Bearer token-1", _lastAuthorization);

            // This call passes no token, so no Authorization header is sent and null is recorded.
            Assert.True(await _requestService.DeleteDataAsync(Answer(204)));
            Assert.Null(_lastAuthorization);
        }

        /// <summary>
        /// Calls running at the same time, each with its own token, on the one shared service.
        /// </summary>
        [Fact]
        public async Task Calls_at_the_same_time_each_send_their_own_token()
        {
            // Fifty calls run on the thread pool. WhenAll keeps their order, so any token that
            // goes out with the wrong call shows up at its index.
            var calls = Enumerable.Range(0, 50).Select(i => Task.Run(() =>
                _requestService.GetDataAsync<string>(new Uri(_baseUrl + "?status=200"), "token-" + i))).ToArray();

            Assert.Equal(Enumerable.Range(0, 50).Select(i => "Bearer token-" + i), await Task.WhenAll(calls));
        }

        public void Dispose()
        {
            _listener.Stop();
            File.Delete(CrossSettings.FilePath);
        }
    }
}
