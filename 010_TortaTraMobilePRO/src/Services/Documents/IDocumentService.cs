using System;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Services.Documents
{
    /// <summary>
    /// Tells what kind of file a document is and opens it: images in the image page, documents in
    /// the web view or in another app on the phone.
    /// </summary>
    public interface IDocumentService
    {
        DocumentType GetDocumentFileType(Document document);

        string GetDocumentTypeFileExtension(DocumentType documentType);

        Task OpenDocumentExternalAsync(Uri documentUri, string fileExtension, string documentName);

        Task OpenImageAsync(Uri imageUri, string imageName);

        Task OpenDocumentAsync(Uri documentUri, string documentName, DocumentType documentType);

        Task<bool> DocumentExistsAsync(Uri documentUri);
    }
}
