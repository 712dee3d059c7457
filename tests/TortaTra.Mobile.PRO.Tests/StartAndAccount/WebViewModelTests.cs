/*
 * Checks the email command of WebViewModel. The document proxy turns a DocumentType argument into
 * its lower-case name, and the share proxy answers with the row's mailed flag. The alert recorder
 * checks whether the success toast appeared, and the page title must come from the parameter's
 * Header.
 */
using System;
using System.Linq;
using TortaTra.Mobile.PRO.Application.Interfaces.Sharing;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services.Documents;
using TortaTra.Mobile.PRO.ViewModels.Web;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.StartAndAccount
{
    public class WebViewModelTests
    {
        /// <summary>
        /// A document is mailed only where the page offers it, with the dotted extension of its
        /// type (none without a type); the toast shows only when the mail went.
        /// </summary>
        [Theory]
        [InlineData(false, DocumentType.PDF, true, null, false)]
        [InlineData(true, DocumentType.PDF, false, ".pdf", false)]
        [InlineData(true, null, true, null, true)]
        public void Email_sends_the_document_where_offered(bool offered, DocumentType? type, bool mailed, string extension, bool toast)
        {
            // For example, DocumentType.PDF becomes "pdf"; the row expects the page to pass
            // ".pdf".
            var documents = Recorder<IDocumentService>.Create(out _, (name, args) => ((DocumentType)args[0]).ToString().ToLowerInvariant());
            var share = Recorder<IShareService>.Create(out var shared, (name, args) => mailed);
            var alerts = Recorder<IAlertService>.Create(out var alerted);
            var uri = new Uri("http://127.0.0.1:5080/files/documents/1.pdf");
            var web = new WebViewModel(documents, share, alerts);
            web.ConfigureView(new WebViewParameter { Header = "Datablad", Url = uri.ToString(), ShareUri = uri, DocumentType = type, IsEmailEnabled = offered });

            web.EmailCommand.Execute(null);

            // With no type, the extension is null. Shared arguments are URI, extension, header.
            Assert.Equal(offered ? new object[] { uri, extension, "Datablad" } : null, shared.Calls.SingleOrDefault().Args);
            // The toast depends on the share result: the second row is offered but not mailed, so
            // it shows no toast.
            Assert.Equal(toast, alerted.Calls.Any(c => (string)c.Args[0] == global::TortaTra.Mobile.PRO.Resources.Resources.EmailSentSuccessfully));
            Assert.Equal("Datablad", web.PageTitle);
        }
    }
}
