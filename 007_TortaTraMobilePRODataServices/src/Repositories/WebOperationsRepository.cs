/*
 * Downloads a file from a URL into the user's documents folder and returns its full local path,
 * with GetFullDocumentName choosing the file name first.
 */
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    public class WebOperationsRepository :
        IWebOperationsRepository
    {
        public async Task<string> DownloadAndSaveFileFromUrlAsync(Uri uri, string extension, string documentName)
        {
            string fullDocumentName = GetFullDocumentName(extension, documentName);
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            // Path.Combine would read slashes as directory separators, so they become underscores;
            // for example, "a/b.pdf" becomes "a_b.pdf".
            fullDocumentName = fullDocumentName.Replace('/', '_');

            string filePath = System.IO.Path.Combine(folder, fullDocumentName);

            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;

                await client.DownloadFileTaskAsync(uri, filePath);
            }

            return filePath;
        }

        private string GetFullDocumentName(string fileExtension,
            string documentName)
        {
            if (string.IsNullOrEmpty(documentName))
            {
                return $"document{fileExtension}";
            }

            string[] nameAndExtension = documentName.Split('.');
            // fileExtension is expected to start with a dot, which Remove(0, 1) strips. With
            // "report.pdf" and ".pdf", the last segment "pdf" matches, so the name is kept;
            // "report" becomes "report.pdf".
            var hasExtension = nameAndExtension.Last()
                .Equals(fileExtension.Remove(0, 1));

            if (hasExtension) return documentName;

            return $"{documentName}{fileExtension}";
        }
    }
}
