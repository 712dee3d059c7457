/*
 * Declares the HTTP calls the API services build on: GET deserialized into TData, POST, PUT,
 * DELETE and HEAD, each taking a Uri and an optional access token.
 */
using TortaTra.Mobile.PRO.Data.External.Models;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.External.Interfaces
{
    public interface IRequestService
    {
        /// <summary>
        /// With throwOnNotFound false a not-found response does not throw. With withLogs an
        /// unsuccessful response is written to the debug log.
        /// </summary>
        Task<TData> GetDataAsync<TData>(Uri requestUri, string accessToken = null, CancellationToken cancellationToken = default(CancellationToken), bool throwOnNotFound = true, bool withLogs = false);

        /// <summary>
        /// A body can be an object, a Stream, or a params array of PostObject parts; the bool and
        /// generic TData overloads differ only in what they return.
        /// </summary>
        Task<bool> PostDataAsync(Uri requestUri, object bodyContent = null, Stream streamContent = null, string accessToken = null);
        Task<TData> PostDataAsync<TData>(Uri requestUri, object bodyContent = null, Stream streamContent = null, string accessToken = null);
        Task<bool> PostDataAsync(Uri requestUri, string accessToken = null, params PostObject[] postObjects);
        Task<TData> PostDataAsync<TData>(Uri requestUri, string accessToken = null, params PostObject[] postObjects);
        Task<bool> DeleteDataAsync(Uri requestUri, string accessToken = null);
        /// <summary>
        /// PUT mirrors the POST body options but has no generic overload, so it only returns a
        /// bool.
        /// </summary>
        Task<bool> PutDataAsync(Uri requestUri, object bodyContent = null, Stream streamContent = null, string accessToken = null);
        Task<bool> PutDataAsync(Uri requestUri, string accessToken = null, params PostObject[] postObjects);
        /// <summary>
        /// HEAD sends no body and returns a bool.
        /// </summary>
        Task<bool> HeadAsync(Uri requestUri, string accessToken = null);
    }
}
