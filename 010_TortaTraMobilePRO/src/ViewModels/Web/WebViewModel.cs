/*
 * Shows a web page or document described by a WebViewParameter and can share or email that
 * document. ConfigureView stores the source, title and navigation flag, the share URI, a file
 * extension derived from the document type, and the share and email flags. It then calls
 * InvokeTitleUpdate, because PageTitle reads a plain field that raises no change notification.
 * Both commands use these stored values. Each one returns early when its feature is disabled or
 * another operation is running, and holds IsBusy for its duration. IsBusy is cleared in finally,
 * so a failed call still re-enables the commands.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Sharing;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Constants;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services.Documents;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Web
{
    public class WebViewModel : ViewModelBase, IParameterizedViewModel<WebViewParameter>
    {
        #region Data Members

        private readonly IDocumentService _documentService;
        private readonly IShareService _shareService;
        private readonly IAlertService _alertService;

        /// <summary>
        /// Target for sharing and email. It comes from its own parameter field, separate from the
        /// Url shown in the view.
        /// </summary>
        private Uri _shareUri;
        /// <summary>
        /// Holds the service result with a leading dot added. For example, a returned "pdf" is
        /// stored as ".pdf". It stays unset when the parameter has no document type.
        /// </summary>
        private string _fileExtension;
        private WebViewSource _webViewSource;
        /// <summary>
        /// Starts as an empty string, so PageTitle is not null before ConfigureView runs.
        /// </summary>
        private string _pageTitle = string.Empty;
        private bool _displayNavigation;
        private bool _isShareEnabled;
        private bool _isEmailEnabled;

        #endregion Data Members 

        #region Properties

        public sealed override string PageTitle => _pageTitle;

        public sealed override bool RequiresAuthentication => false;

        public ICommand ShareCommand { get; set; }

        public ICommand EmailCommand { get; set; }

        public WebViewSource WebViewSource
        {
            get => _webViewSource;
            set => this.SetProperty(ref _webViewSource, value);
        }

        public bool DisplayNavigation
        {
            get => _displayNavigation;
            set => this.SetProperty(ref _displayNavigation, value);
        }

        public bool IsShareEnabled
        {
            get => _isShareEnabled;
            set => this.SetProperty(ref _isShareEnabled, value);
        }

        public bool IsEmailEnabled
        {
            get => _isEmailEnabled;
            set => this.SetProperty(ref _isEmailEnabled, value);
        }
        #endregion // Properties

        #region Constructors

        public WebViewModel(IDocumentService documentService, IShareService shareService, IAlertService alertService)
        {
            _documentService = documentService;
            _shareService = shareService;
            _alertService = alertService;

            ShareCommand = new AsyncCommand(ShareAsync);
            EmailCommand = new AsyncCommand(EmailAsync);
        }

        #endregion

        #region Methods

        public void ConfigureView(WebViewParameter webViewParameter)
        {
            // The Url is assigned straight to WebViewSource and relies on an implicit conversion
            // to that type.
            WebViewSource = webViewParameter.Url;
            _pageTitle = webViewParameter.Header;
            DisplayNavigation = webViewParameter.DisplayNavigation;

            _shareUri = webViewParameter.ShareUri;
            // Without a document type the extension is not touched, so share and email receive
            // whatever value the field already holds.
            if (webViewParameter.DocumentType != null)
            {
                _fileExtension = $".{_documentService.GetDocumentTypeFileExtension(webViewParameter.DocumentType.Value)}";
            }

            IsShareEnabled = webViewParameter.IsShareEnabled;
            IsEmailEnabled = webViewParameter.IsEmailEnabled;

            // Needed because _pageTitle was written directly. Without this call the page keeps
            // showing the title from before configuration.
            InvokeTitleUpdate();
        }

        private async Task ShareAsync()
        {
            // Skips the call when sharing is turned off or another share or email is still
            // running, which blocks repeated taps.
            if (!IsShareEnabled || IsBusy)
                return;

            try
            {
                IsBusy = true;
                // Passes the stored URI, extension and title. The title is the only name available
                // here for the opened file.
                await _documentService.OpenDocumentExternalAsync(_shareUri, _fileExtension, _pageTitle);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task EmailAsync()
        {
            if (!IsEmailEnabled || IsBusy)
                return;

            try
            {
                IsBusy = true;
                // A success alert is shown only when the service reports true. A false result ends
                // silently, and exceptions pass out after IsBusy is reset.
                if (await _shareService.EmailDocumentAsync(_shareUri, _fileExtension, _pageTitle))
                    _alertService.DisplayShortAlert(Resources.Resources.EmailSentSuccessfully);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }

}
