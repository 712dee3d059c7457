using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Services.Documents;
using Xunit;
using DocumentType = TortaTra.Mobile.PRO.Core.Enums.DocumentType;

namespace TortaTra.Mobile.PRO.Tests.Products
{
    public class DocumentKindTests
    {
        /// <summary>
        /// Documents carry their extension without a dot; images, PDF, Word and Excel files open
        /// in the app, others go to another app.
        /// </summary>
        [Theory]
        [InlineData("pdf", DocumentType.PDF)]
        [InlineData(".DOCX", DocumentType.Word)]
        [InlineData("plan.xlsx", DocumentType.Excel)]
        [InlineData("jpeg", DocumentType.Image)]
        [InlineData("dwg", DocumentType.Unknown)]
        [InlineData(null, DocumentType.Unknown)]
        public void The_extension_tells_how_a_document_opens(string extension, DocumentType type)
        {
            var service = new DocumentService(null, null, null, null);

            Assert.Equal(type, service.GetDocumentFileType(new Document { FileExtension = extension }));
        }
    }
}
