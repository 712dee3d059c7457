/*
 * A list cell that displays a bound Document and opens it when tapped, choosing the viewer by the
 * file type that the document service reports. Images go to an image viewer, PDF, Word and Excel
 * files go to an in-app document viewer, and every other type goes to an outside app. The
 * constructor resolves both services and binds the layout to the cell itself. IsBusy stays set
 * while a document is opening.
 */
using System;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Services.Documents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;

namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentCell : Base.ExtendedViewCell
    {
        /// <summary>
        /// Backs Document so it can be set through bindings; it has no default value, so Document
        /// is null until a value is bound.
        /// </summary>
        public static readonly BindableProperty DocumentProperty = BindableProperty.Create(nameof(Document), typeof(Document), typeof(DocumentCell));

        private readonly IDocumentService _documentService;
        private readonly IAppSettingsService _appSettingsService;

        public Document Document
        {
            get => this.GetValue<Document>(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public DocumentCell()
        {
            InitializeComponent();
            _documentService = DependencyResolver.Resolve<IDocumentService>();
            _appSettingsService = DependencyResolver.Resolve<IAppSettingsService>();
            // Points the layout's bindings at the cell, so they resolve against Document rather
            // than the cell's inherited context.
            MainStackLayout.BindingContext = this;
        }

        private async void DocumentCell_Tapped(object sender, EventArgs e)
        {
            // A tap without a document or path does nothing and leaves IsBusy untouched.
            if (Document == null || string.IsNullOrEmpty(Document.Path)) return;

            IsBusy = true;
            try
            {
                // The path must parse as an absolute URI, or this throws; the finally block still
                // clears IsBusy.
                var documentUri = new Uri(Document.Path);
                DocumentType type = _documentService.GetDocumentFileType(Document);

                switch (type)
                {
                    case DocumentType.Image:
                        // The viewer gets a full file name, so Name "scan" with FileExtension
                        // "jpg" becomes "scan.jpg".
                        await _documentService.OpenImageAsync(documentUri, $"{Document.Name}.{Document.FileExtension}");
                        break;
                    case DocumentType.Pdf:
                    case DocumentType.Word:
                    case DocumentType.Excel:
                        // These three types share one viewer call, which is passed the type.
                        await _documentService.OpenDocumentAsync(documentUri, Document.Name, type);
                        break;
                    // Any type without a viewer in the app is passed to an outside app along with
                    // its extension, dotted as the download expects (as the web view passes it).
                    default:
                        await _documentService.OpenDocumentExternalAsync(documentUri, $".{Document.FileExtension}", Document.Name);
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
