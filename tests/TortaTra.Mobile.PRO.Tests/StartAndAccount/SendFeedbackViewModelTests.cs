/*
 * Checks that the feedback form validates all three fields at once and mails only a valid form.
 * Each row's errors string separates fields with "|", and each field lists comma-separated
 * resource property names. These are resolved by reflection to texts in the current culture and
 * compared with each field's Errors. The email proxy answers true, and the configuration supplies
 * the support address.
 */
using System.Linq;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Account;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.StartAndAccount
{
    public class SendFeedbackViewModelTests
    {
        /// <summary>
        /// Every field shows its errors at once (names of the strings, "|" between the fields);
        /// only a valid form is mailed, from the address entered to customer support.
        /// </summary>
        [Theory]
        [InlineData("", "", "", "RequiredWithStar,YouMustEnterValidEmail|RequiredWithStar|RequiredWithStar")]
        [InlineData("ola.nordmann@example", "Skanner", "Virker ikke", "YouMustEnterValidEmail||")]
        [InlineData("ola.nordmann@example.no", " ", "Virker ikke", "|RequiredWithStar|")]
        [InlineData("ola.nordmann@example.no", "Skanner", "Virker ikke", "||")]
        public async Task Feedback_is_sent_only_when_every_field_is_valid(string email, string subject, string message, string errors)
        {
            // Every email-service call answers true.
            var mail = Recorder<IEmailService>.Create(out var mailed, (name, args) => true);
            // The support address is expected as the second mail argument.
            var configuration = new Configuration { SMTP = new SmtpConfiguration { CustomerSupportEmail = "support@example.no" } };
            var feedback = new SendFeedbackViewModel(Recorder<IAppSettingsService>.Create(out _), Recorder<INavigationService>.Create(out var navigated), mail, configuration);
            feedback.EmailAddress.Value = email;
            feedback.EmailSubject.Value = subject;
            feedback.EmailContent.Value = message;

            await ((IAsyncCommand)feedback.SendEmailCommand).ExecuteAsync(null);

            var shown = new[] { feedback.EmailAddress, feedback.EmailSubject, feedback.EmailContent }.Select(field => string.Join(",", field.Errors));
            // "YouMustEnterValidEmail||" becomes the email error text for the first field and ""
            // for the other two; an empty segment means no errors. Order within a field matters.
            var expected = errors.Split('|').Select(field => string.Join(",", field.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(key => typeof(Strings).GetProperty(key).GetValue(null))));
            Assert.Equal(expected, shown);
            var valid = errors == "||";
            // With no calls, SingleOrDefault gives a default tuple whose Args is null, matching
            // the null expected for an invalid form. Mailed arguments are address, support
            // address, subject, message.
            Assert.Equal(valid ? new object[] { email, "support@example.no", subject, message } : null, mailed.Calls.SingleOrDefault().Args);
            // The page pops only after a valid form is sent.
            Assert.Equal(valid, navigated.Calls.Any(c => c.Name == nameof(INavigationService.PopAsync)));
        }
    }
}
