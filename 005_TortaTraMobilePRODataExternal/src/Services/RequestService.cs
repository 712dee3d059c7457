/*
 * Sends the app's HTTP calls through one HttpClient and one MSAL client, both created in the
 * constructor. Each public method builds its own request and adds a JSON Accept header. When it is
 * given a non-empty access token, it asks GetValidTokenAsync for the bearer token to send. POST
 * and PUT bodies come from one of the two BuildHttpContent overloads, as JSON text or multipart
 * content. GetDataAsync and the generic PostDataAsync overloads pass failed responses to
 * ValidateResponse, which turns error bodies into exceptions through the error resolve service,
 * and then deserialize the JSON. The other methods only report whether the status was a success.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Core.Exceptions;
using TortaTra.Mobile.PRO.Core.Extensions;
using TortaTra.Mobile.PRO.Data.External.Extensions;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.External.Models;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using HttpClientHandler = System.Net.Http.HttpClientHandler;
using Task = System.Threading.Tasks.Task;

namespace TortaTra.Mobile.PRO.Data.External.Services
{
    /// <summary>
    /// Shared HTTP client for all API calls. Each call sets its headers on its own request, so
    /// calls running at the same time keep their own token.
    /// </summary>
    public class RequestService : IRequestService
    {
        private const string IdUserId = "user_id";

        /// <summary>
        /// Settings key whose stored user-account JSON makes GetValidTokenAsync fetch a token from
        /// MSAL instead of sending the caller's token.
        /// </summary>
        private const string IdLoggedInUser = "logged_in_user";

        /// <summary>
        /// Its five-minute Timeout covers every send, including sends that are also given a
        /// cancellation token.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly IErrorResolveService _errorResolveService;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Built once in the constructor and reused by every silent token request.
        /// </summary>
        private readonly IPublicClientApplication _publicClientApplication;

        private Authentication _authenticationConfiguration => _configuration.Authentication;

        /// <summary>
        /// Recomputed on each read as the base URL, tenant and sign-in policy joined by slashes;
        /// for example base B, tenant T and policy P give "B/T/P". The builder and silent
        /// acquisition both use it.
        /// </summary>
        private string _signInAuthority => _authenticationConfiguration.AuthorityBaseUrl + "/" + _authenticationConfiguration.Tenant + "/" + _authenticationConfiguration.Policies.SignInPolicy;

        /// <summary>
        /// Read again on every access, so each token request sees the user stored at that moment.
        /// </summary>
        private static ISettings _appSettings => CrossSettings.Current;

        /// <summary>
        /// _configuration must be assigned before the MSAL builder runs, because the client ID,
        /// authority and redirect URL are read through it.
        /// </summary>
        public RequestService(IErrorResolveService errorResolveService, IConfiguration configuration)
        {
            _errorResolveService = errorResolveService;
            _configuration = configuration;

            // The true argument turns on authority validation; the keychain group sets where MSAL
            // keeps its token cache on iOS.
            _publicClientApplication =
                PublicClientApplicationBuilder.Create(_authenticationConfiguration.ClientId)
                    .WithAuthority(_signInAuthority, true)
                    .WithRedirectUri(_authenticationConfiguration.RedirectUrl)
                    .WithIosKeychainSecurityGroup("com.microsoft.adalcache")
                    .Build();

            HttpClientHandler httpHandler = new HttpClientHandler();

            // Accepts a server certificate only when no SSL policy error was reported; any error
            // fails the connection and SendAsync throws.
            httpHandler.ServerCertificateCustomValidationCallback =
                (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;

            _httpClient = new HttpClient(httpHandler)
            {
                // this is a really long time, but until we have some way to cancel requests (e.g. via a UI cancel button, or by navigating away from a page), we need it
                Timeout = new TimeSpan(0, 5, 0)
            };
        }

        /// <summary>
        /// Returns the response JSON deserialized to TData. With throwOnNotFound false, a 404
        /// without a nonzero error code returns default(TData) instead of throwing. withLogs writes
        /// failed responses to debug output.
        /// </summary>
        public async Task<TData> GetDataAsync<TData>(Uri requestUri, string accessToken = null, CancellationToken cancellationToken = default, bool throwOnNotFound = true, bool withLogs = false)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, requestUri);
            AddDefaultHeaders(request);

            // A null or empty token sends the request anonymously; otherwise GetValidTokenAsync
            // may swap it for an MSAL token.
            if (!string.IsNullOrEmpty(accessToken))
                AddAuthorizationHeader(request, await GetValidTokenAsync(accessToken));

            HttpResponseMessage response;

            // A default token means the caller passed none, so the overload without one is used;
            // both still stop at the client's timeout.
            if (cancellationToken == default)
                response = await _httpClient.SendAsync(request);
            else
                response = await _httpClient.SendAsync(request, cancellationToken);

            // The body is read before validation so that ValidateResponse can look for an error
            // code in it.
            var json = await response.Content.ReadAsStringAsync();

            if (withLogs && !response.IsSuccessStatusCode)
                System.Diagnostics.Debug.WriteLine($"GET {requestUri} answered {(int)response.StatusCode}: {json}");

            ValidateResponse(requestUri, response, json, throwOnNotFound);

            // Needed because ValidateResponse returns quietly on such a 404, and its body is not
            // TData data; for example, an empty 404 body yields null for a class TData.
            if (!throwOnNotFound && response.StatusCode == System.Net.HttpStatusCode.NotFound)
                return default;

            return JsonConvert.DeserializeObject<TData>(json);
        }

        /// <summary>
        /// A failed status just gives false: the body is not read and ValidateResponse is not
        /// called, so API error codes do not surface.
        /// </summary>
        public async Task<bool> PostDataAsync(Uri requestUri, object bodyContent = null, System.IO.Stream streamContent = null, string accessToken = null)
        {
            var response = await PostAsync(requestUri, bodyContent, streamContent, accessToken);

            return response.IsSuccessStatusCode;
        }

        public async Task<TData> PostDataAsync<TData>(Uri requestUri, object bodyContent = null, System.IO.Stream streamContent = null, string accessToken = null)
        {
            // ConfigureAwait(false) lets the rest run without the caller's synchronization
            // context; nothing after it touches UI state.
            var response = await PostAsync(requestUri, bodyContent, streamContent, accessToken).ConfigureAwait(false);

            var json = await response.Content.ReadAsStringAsync();

            ValidateResponse(requestUri, response, json);

            return JsonConvert.DeserializeObject<TData>(json);
        }

        /// <summary>
        /// Sends the parts as multipart form data. A string second argument binds here as the
        /// access token rather than as a body, because string matches this parameter better than
        /// object.
        /// </summary>
        public async Task<bool> PostDataAsync(Uri requestUri, string accessToken = null, params PostObject[] postObjects)
        {
            var response = await PostAsync(requestUri, accessToken, postObjects);

            return response.IsSuccessStatusCode;
        }

        public async Task<TData> PostDataAsync<TData>(Uri requestUri, string accessToken = null, params PostObject[] postObjects)
        {
            var response = await PostAsync(requestUri, accessToken, postObjects);

            var json = await response.Content.ReadAsStringAsync();

            ValidateResponse(requestUri, response, json);

            return JsonConvert.DeserializeObject<TData>(json);
        }

        /// <summary>
        /// As with the other bool methods, only the status decides the result; the response body is
        /// never read.
        /// </summary>
        public async Task<bool> DeleteDataAsync(Uri requestUri, string accessToken = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Delete, requestUri);
            AddDefaultHeaders(request);

            if (!string.IsNullOrEmpty(accessToken))
                AddAuthorizationHeader(request, await GetValidTokenAsync(accessToken));

            var response = await _httpClient.SendAsync(request);

            return response.IsSuccessStatusCode;

        }

        public async Task<bool> PutDataAsync(Uri requestUri, object bodyContent = null, System.IO.Stream streamContent = null, string accessToken = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Put, requestUri);
            AddDefaultHeaders(request);

            if (!string.IsNullOrEmpty(accessToken))
                AddAuthorizationHeader(request, await GetValidTokenAsync(accessToken));

            // With both arguments null, the PUT goes without a body.
            request.Content = BuildHttpContent(bodyContent, streamContent);

            var response = await _httpClient.SendAsync(request);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> PutDataAsync(Uri requestUri, string accessToken = null, params PostObject[] postObjects)
        {
            var request = new HttpRequestMessage(HttpMethod.Put, requestUri);
            AddDefaultHeaders(request);

            if (!string.IsNullOrEmpty(accessToken))
                AddAuthorizationHeader(request, await GetValidTokenAsync(accessToken));

            request.Content = BuildHttpContent(postObjects);

            var response = await _httpClient.SendAsync(request);

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// HEAD returns no body, so the success status is the whole answer.
        /// </summary>
        public async Task<bool> HeadAsync(Uri requestUri, string accessToken = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Head, requestUri);
            AddDefaultHeaders(request);

            if (!string.IsNullOrEmpty(accessToken))
                AddAuthorizationHeader(request, await GetValidTokenAsync(accessToken));

            var response = await _httpClient.SendAsync(request);

            return response.IsSuccessStatusCode;
        }

        private async Task<HttpResponseMessage> PostAsync(Uri requestUri, object bodyContent, System.IO.Stream streamContent, string accessToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, requestUri);
            AddDefaultHeaders(request);

            if (!string.IsNullOrEmpty(accessToken))
                AddAuthorizationHeader(request, await GetValidTokenAsync(accessToken));

            request.Content = BuildHttpContent(bodyContent, streamContent);

            return await _httpClient.SendAsync(request).ConfigureAwait(false);
        }

        /// <summary>
        /// An empty or null parts array leaves the POST without a body.
        /// </summary>
        private async Task<HttpResponseMessage> PostAsync(Uri requestUri, string accessToken, params PostObject[] postObjects)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, requestUri);
            AddDefaultHeaders(request);

            if (!string.IsNullOrEmpty(accessToken))
                AddAuthorizationHeader(request, await GetValidTokenAsync(accessToken));

            request.Content = BuildHttpContent(postObjects);

            return await _httpClient.SendAsync(request);
        }

        /// <summary>
        /// The headers go on this call's own request, so an anonymous call never carries another
        /// call's bearer token.
        /// </summary>
        private void AddDefaultHeaders(HttpRequestMessage request)
        {
            request.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Returns the token to send. With no stored user, the caller's token passes through
        /// unchanged. With one, the caller's token only acts as a trigger and the header gets
        /// MSAL's token for the stored user; for example, passing "abc" while a user is stored
        /// sends MSAL's token, not "abc".
        /// </summary>
        private async Task<string> GetValidTokenAsync(string accessToken)
        {
            // A missing key yields null, and a blank value is skipped before deserializing.
            var json = _appSettings.GetValueOrDefault(IdLoggedInUser, null);

            UserAccountData userAccount = null;
            UserData user = null;

            if (!string.IsNullOrWhiteSpace(json))
            {
                userAccount = JsonConvert.DeserializeObject<UserAccountData>(json);
            }

            // Also reached when the stored JSON is the literal null.
            if (userAccount == null)
            {
                return accessToken;
            }

            // Uses the static AutoMapper Mapper to turn the stored account into the user passed to
            // MSAL as the account.
            user = Mapper.Map<UserData>(userAccount);

            LoginResultData loginResult = null;

            try
            {
                // WithForceRefresh(false) lets MSAL return a cached token while it is valid and
                // refresh it only when needed.
                AuthenticationResult authenticationResult =
                    await _publicClientApplication
                        .AcquireTokenSilent(_authenticationConfiguration.Scopes,
                            user).WithAuthority(_signInAuthority, true).WithForceRefresh(false)
                        .ExecuteAsync();

                loginResult = ExtractLoginResultData(authenticationResult);
            }
            catch (Exception)
            {
                // Any failure here, including the GUID conversion in ExtractLoginResultData,
                // reaches callers only as this TokenAcquiringException, without the original
                // exception.
                throw new TokenAcquiringException("AcquireToken failed");
            }

            // A result without an access token counts as the same failure.
            if (loginResult.AccessToken == null)
            {
                throw new TokenAcquiringException("AcquireToken failed");
            }

            return loginResult.AccessToken;
        }

        /// <summary>
        /// Set on this call's request only.
        /// </summary>
        private void AddAuthorizationHeader(HttpRequestMessage request, string accessToken)
        {
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);
        }

        /// <summary>
        /// GetValidTokenAsync uses only AccessToken from this result. UniqueId is converted with
        /// ConvertTo&lt;Guid&gt;, and whatever that throws is caught by the caller's try block.
        /// </summary>
        private LoginResultData ExtractLoginResultData(AuthenticationResult authenticationResult)
        {
            var userGuid = authenticationResult.UniqueId.ConvertTo<Guid>();

            return new LoginResultData
            {
                AccessToken = authenticationResult.AccessToken,
                User = new UserData(authenticationResult),
                UniqueUserGuid = userGuid
            };
        }

        /// <summary>
        /// Returns null when both inputs are null. A stream gives multipart content with the stream
        /// part first, then the JSON part if a body is also given. A body alone gives plain JSON
        /// text. For example, body {A:1} plus a stream makes the parts [stream, {"A":1}].
        /// </summary>
        private HttpContent BuildHttpContent(object bodyContent, System.IO.Stream streamContent)
        {
            if (bodyContent == null && streamContent == null)
                return null;

            var stringContent = new StringContent(JsonConvert.SerializeObject(bodyContent), Encoding.UTF8, "application/json");

            HttpContent httpContent = null;

            if (streamContent != null)
            {
                httpContent = new MultipartFormDataContent();
                ((MultipartFormDataContent)httpContent).Add(new StreamContent(streamContent));

                if (bodyContent != null)
                    ((MultipartFormDataContent)httpContent).Add(stringContent);
            }
            else
            {
                httpContent = stringContent;
            }

            return httpContent;
        }

        /// <summary>
        /// Returns null for a null or empty sequence. Otherwise each part is added in sequence
        /// order; for example, [PostObject(model), PostObject(stream)] gives a JSON part and then a
        /// stream part.
        /// </summary>
        private MultipartFormDataContent BuildHttpContent(IEnumerable<PostObject> postObjects)
        {
            if (postObjects is null || !postObjects.Any())
                return null;

            MultipartFormDataContent formDataContent = new MultipartFormDataContent();
            foreach (var postObject in postObjects)
            {
                switch (postObject.RequestBodyType)
                {
                    case Enums.RequestBodyType.String:
                        var stringContent = new StringContent(JsonConvert.SerializeObject(postObject.Content), Encoding.UTF8, "application/json");
                        formDataContent.Add(stringContent);
                        break;
                    case Enums.RequestBodyType.Stream:
                        formDataContent.Add(new StreamContent(postObject.Stream));
                        break;
                    default:
                        // Reached only by a RequestBodyType value outside the two members, which
                        // neither PostObject constructor sets.
                        throw new Exception("Unsupported request body type used");
                }
            }

            return formDataContent;
        }

        /// <summary>
        /// Throws for a failed response, checking the error code in the body before the status
        /// code. It returns when the status is a success, or when throwOnNotFound is false and a
        /// 404 carries no nonzero code.
        /// </summary>
        private void ValidateResponse(Uri requestUri, HttpResponseMessage response, string json, bool throwOnNotFound = true)
        {
            if (response.IsSuccessStatusCode)
                return;

            var baseMessage = $"Error occured while calling {requestUri}";

            if (!string.IsNullOrEmpty(json))
            {
                ErrorResponseModel errorResponse = null;

                //workaround since APi is not correctly returning errors
                try
                {
                    // The body's Message field is read as an int. A text message such as "Not
                    // found" makes this throw, and the empty catch moves on to the status checks.
                    errorResponse = JsonConvert.DeserializeObject<ErrorResponseModel>(json);
                }
                catch { }

                if (errorResponse != null)
                {
                    // Zero counts as no code, so the status checks decide.
                    if (errorResponse.ErrorCode != default)
                    {
                        string message = $"API returned unsuccessful response with error code - {errorResponse.ErrorCode}";
                        var errorCode = _errorResolveService.ParseErrorCode(errorResponse.ErrorCode);

                        // Only a defined code with a non-empty friendly message becomes an
                        // AppUserException; for example, Message 5 with no defined member 5 throws
                        // a plain Exception naming code 5.
                        if (errorCode.HasValue)
                        {
                            string userFriendlyMessage = _errorResolveService.GetErrorMessageByCode(errorCode.Value);

                            if (!string.IsNullOrEmpty(userFriendlyMessage))
                                throw new AppUserException(message, userFriendlyMessage, errorCode.Value);
                        }

                        throw new Exception(message);
                    }
                }
            }

            // A 404 whose body gave no usable code throws ObjectNotFoundException unless the
            // caller passed throwOnNotFound false.
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                if (!throwOnNotFound)
                    return;

                throw new ObjectNotFoundException(baseMessage);
            }

            // Any other failed status gives a generic Exception naming the URI.
            throw new Exception(baseMessage);
        }
    }
}
