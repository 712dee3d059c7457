using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// File downloads to the device.
    /// </summary>
    public interface IWebOperationsRepository
    {
        Task<string> DownloadAndSaveFileFromUrlAsync(Uri uri, string extension, string documentName);
    }
}
