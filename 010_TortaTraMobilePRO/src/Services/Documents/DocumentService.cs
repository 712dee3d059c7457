/*
 * Checks, opens and classifies remote documents and images for the app. Each opening method first
 * sends a HEAD request through DocumentExistsAsync; if the URL does not answer with a success
 * status, it shows a "not available" alert and stops. Otherwise it either downloads the file and
 * hands it to an external app, shows an image page, or shows a web view page. GetDocumentFileType
 * and GetDocumentTypeFileExtension map between dot-less extension strings and DocumentType. A type
 * that maps to an extension maps back to the same type.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Storage;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Images;
using TortaTra.Mobile.PRO.ViewModels.Web;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Services.Documents
{
    public class DocumentService : IDocumentService
    {
        #region Constants

        /// <summary>
        /// The {0} slot receives the escaped document URL in OpenDocumentAsync.
        /// </summary>
        private const string GoogleDocsOnlineViewerUrl = "https://docs.google.com/gview?url={0}&embedded=false";

        #endregion

        #region Private Members

        private readonly INavigationService _navigationService;
        private readonly IWebOperationsService _webOperationsService;
        private readonly IFileStorageService _fileStorageService;
        private readonly IAlertService _alertService;
        /// <summary>
        /// One client is created per service instance and is used only for the existence checks.
        /// </summary>
        private readonly HttpClient _httpClient;

        #endregion

        #region Constructor

        public DocumentService(
            INavigationService navigationService,
            IWebOperationsService webOperationsService,
            IFileStorageService fileStorageService,
            IAlertService alertService)
        {
            _navigationService = navigationService;
            _webOperationsService = webOperationsService;
            _fileStorageService = fileStorageService;
            _alertService = alertService;

            _httpClient = new HttpClient();
            // The hours/minutes/seconds constructor gives five minutes, so a HEAD request that
            // gets no response can hold its caller for up to that long.
            _httpClient.Timeout = new TimeSpan(0, 5, 0);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Provides specific type of document of file.
        /// </summary>
        public DocumentType GetDocumentFileType(Document document)
        {
            if (document == null || string.IsNullOrEmpty(document.FileExtension))
                return DocumentType.Unknown;

            // Documents carry their extension without the dot ("pdf"), so one is put in front
            // before Path.GetExtension reads it; ".pdf" and "a.pdf" resolve the same way.
            var fileExtension = Path.GetExtension("." + document.FileExtension).ToLower();
            // After lower-casing, "PDF" becomes ".pdf" and gives PDF, and "JPEG" gives Image. A
            // compound value such as "tar.gz" reads as ".gz" and falls through to Unknown.
            switch (fileExtension)
            {
                case ".doc":
                case ".docx":
                    return DocumentType.Word;
                case ".pdf":
                    return DocumentType.PDF;
                case ".xls":
                case ".xlsx":
                    return DocumentType.Excel;
                case ".jpg":
                case ".jpeg":
                case ".png":
                    return DocumentType.Image;

                default:
                    return DocumentType.Unknown;
            }
        }

        /// <summary>
        /// Provides document type file extension without .(dot).
        /// </summary>
        public string GetDocumentTypeFileExtension(DocumentType documentType)
        {
            // Results carry no dot, matching what GetDocumentFileType expects. For example, Word
            // gives "docx", which GetDocumentFileType turns back into Word. Unknown and any
            // unlisted value give an empty string.
            switch (documentType)
            {
                case DocumentType.Word:
                    return ".docx".Remove(0, 1);
                case DocumentType.PDF:
                    return ".pdf".Remove(0, 1);
                case DocumentType.Excel:
                    return ".xlsx".Remove(0, 1);
                case DocumentType.Image:
                    return ".jpg".Remove(0, 1);
                case DocumentType.Unknown:
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Open any document on a user mobile device with respectively matched resource application.
        /// </summary>
        public async Task OpenDocumentExternalAsync(Uri documentUri, string fileExtension, string documentName)
        {
            // A failed check ends the call before anything is downloaded. HTTP errors or timeouts
            // thrown by the check are not caught here and reach the caller.
            if (!await DocumentExistsAsync(documentUri))
            {
                _alertService.DisplayLongAlert(Resources.Resources.ThisDocumentIsNotAvailable);
                return;
            }

            // The download has to finish and return a local path before the file can be opened, so
            // the two awaits run in this order.
            var savedFilePath = await _webOperationsService.DownloadAndSaveFileFromUrlAsync(documentUri, fileExtension, documentName);

            await _fileStorageService.OpenFileExternalAsync(savedFilePath);
        }

        /// <summary>
        /// Opens image from remote url in image view.
        /// </summary>
        public async Task OpenImageAsync(Uri imageUri, string imageName)
        {
            if (!await DocumentExistsAsync(imageUri))
            {
                _alertService.DisplayLongAlert(Resources.Resources.ThisImageIsNotAvailable);
                return;
            }

            // The image page gets the absolute remote URL, not a downloaded copy.
            var navigationParameter = new ImageParameter
            {
                Name = imageName,
                Url = imageUri.AbsoluteUri,
            };

            await _navigationService.NavigateToAsync<ImageViewModel, ImageParameter>(navigationParameter, false);
        }

        /// <summary>
        /// Opens a document from remote url in web view.
        /// </summary>
        public async Task OpenDocumentAsync(Uri documentUri, string documentName, DocumentType documentType)
        {
            if (!await DocumentExistsAsync(documentUri))
            {
                _alertService.DisplayLongAlert(Resources.Resources.ThisDocumentIsNotAvailable);
                return;
            }

            // On other platforms the page loads the document URL itself.
            var uriToLoad = documentUri.AbsoluteUri;
            // Android WebView cannot render documents inline, so the URL is wrapped in the Google
            // Docs viewer. The URL is URL-encoded so that its own query string stays inside the
            // url parameter.
            if (Device.RuntimePlatform == Device.Android)
            {
                uriToLoad = string.Format(GoogleDocsOnlineViewerUrl, Uri.EscapeDataString(uriToLoad));
            }

            // ShareUri keeps the original document URI. On Android, sharing and email therefore
            // use the direct link, not the viewer-wrapped one loaded in the page.
            var navigationParameter = new WebViewParameter
            {
                Header = documentName,
                Url = uriToLoad,
                DisplayNavigation = false,
                IsShareEnabled = true,
                DocumentType = documentType,
                ShareUri = documentUri,
                IsEmailEnabled = true
            };

            await _navigationService.NavigateToAsync<WebViewModel, WebViewParameter>(navigationParameter, false);
        }

        public async Task<bool> DocumentExistsAsync(Uri documentUri)
        {
            // HEAD asks only for the status and headers, so the check does not download the
            // document body.
            var request = new HttpRequestMessage(HttpMethod.Head, documentUri);
            var response = await _httpClient.SendAsync(request);

            // True only for 2xx statuses. A redirect that the client follows is judged by its
            // final response.
            return response.IsSuccessStatusCode;
        }

        #endregion
    }
}
