/*
 * Hands a file download to the web operations repository with the URL, extension and document
 * name, and returns the repository's string result unchanged; nothing is checked or altered here.
 */
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    public class WebOperationsService : IWebOperationsService
    { 
        private readonly IWebOperationsRepository _webOperationsRepository;

        public WebOperationsService(IWebOperationsRepository webOperationsRepository)
        {
            this._webOperationsRepository = webOperationsRepository;
        }

        public async Task<string> DownloadAndSaveFileFromUrlAsync(Uri uri, string extension, string documentName)
        {
            return await _webOperationsRepository.DownloadAndSaveFileFromUrlAsync(uri, extension, documentName);
        }
    }
}
