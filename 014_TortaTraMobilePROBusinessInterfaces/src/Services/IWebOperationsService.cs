using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// File downloads.
    /// </summary>
    public interface IWebOperationsService
    {
        /// <summary>
        /// Returns the path of the saved file.
        /// </summary>
        Task<string> DownloadAndSaveFileFromUrlAsync(Uri uri, string extension, string documentName);
    }
}
