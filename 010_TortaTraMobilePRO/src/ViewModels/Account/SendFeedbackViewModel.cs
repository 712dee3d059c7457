/*
 * Backs a feedback form with three validated text fields, for the sender address, subject and
 * body. It e-mails their contents to the customer-support address from configuration. The
 * constructor attaches rules to the fields and then builds the commands. SendEmailCommand
 * validates every field, sends while IsBusy is set, and on success shows a confirmation and pops
 * the page. ContentValidationCommand revalidates only the body. The page reports that it does not
 * require authentication.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Validation;
using TortaTra.Mobile.PRO.Validation.Rules;
using TortaTra.Mobile.PRO.ViewModels.Base;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Account
{
    public class SendFeedbackViewModel : ViewModelBase
    {
        #region Fields

        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IEmailService _emailService;
        private readonly IConfiguration _configuration;

        /// <summary>
        /// Created by initializers before the constructor runs, so AddValidations can attach rules
        /// to them. Assigning a new object through a property setter brings a field with no rules.
        /// </summary>
        private ValidatableObject<string> _emailAddress = new ValidatableObject<string>();
        private ValidatableObject<string> _emailSubject = new ValidatableObject<string>();
        private ValidatableObject<string> _emailContent = new ValidatableObject<string>();

        #endregion

        #region Properties

        public override string PageTitle => Resources.Resources.Feedback;
        public override bool RequiresAuthentication => false;
        public ValidatableObject<string> EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }
        public ValidatableObject<string> EmailSubject
        {
            get => _emailSubject;
            set => SetProperty(ref _emailSubject, value);
        }
        public ValidatableObject<string> EmailContent
        {
            get => _emailContent;
            set => SetProperty(ref _emailContent, value);
        }

        #endregion

        #region Commands

        public ICommand SendEmailCommand { get; set; }
        public ICommand ContentValidationCommand { get; set; }

        #endregion

        #region Constructors

        public SendFeedbackViewModel(
            IAppSettingsService appSettingsService,
            INavigationService navigationService,
            IEmailService emailService,
            IConfiguration configuration)
        {
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _emailService = emailService;
            _configuration = configuration;

            AddValidations();
            RegisterCommands();
        }

        #endregion

        #region Methods

        private void RegisterCommands()
        {
            SendEmailCommand = new AsyncCommand(SendEmailAsync);
            // The lambda drops the bool result, since Command takes an Action. Only the body field
            // is revalidated.
            ContentValidationCommand = new Command(() => { ValidateEmailContent(); });
        }

        private void AddValidations()
        {
            // Rules run in list order and every failure is collected, so an empty address gets
            // both the required message and the invalid-address message.
            EmailAddress.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Resources.Resources.RequiredWithStar });
            EmailAddress.Validations.Add(new EmailRule<string> { ValidationMessage = Resources.Resources.YouMustEnterValidEmail });

            EmailSubject.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Resources.Resources.RequiredWithStar });

            EmailContent.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Resources.Resources.RequiredWithStar });
        }

        private async Task SendEmailAsync()
        {
            // Invalid input returns before IsBusy is set; the fields' Errors, filled by
            // validation, show the user what to fix.
            if (!ValidateEntries())
            {
                return;
            }

            IsBusy = true;

            var isSent = false;

            // finally clears IsBusy even if sending throws. The exception then leaves this method,
            // so no alert is shown.
            try
            {
                _appSettingsService.GetLoggedInUser();
                isSent = await _emailService.SendEmailAsync(
                     EmailAddress.Value,
                    _configuration.SMTP.CustomerSupportEmail,
                    EmailSubject.Value,
                    EmailContent.Value);
            }
            finally
            {
                IsBusy = false;
            }

        
            // Only a true result shows the confirmation and pops this page. On false, the form
            // stays filled in and no message is shown.
            if (isSent)
            {
                await App.DisplayAlertAsync(Resources.Resources.EmailSentSuccessfully, null, Resources.Resources.OK);
                await _navigationService.PopAsync();
            }
        }

        private bool ValidateEntries()
        {
            var isValid = true;

            // The non-short-circuit & runs all three validators, so every field shows its errors
            // at once. With &&, a bad address would keep the subject and body from being
            // validated.
            return isValid & ValidateEmailAddress() & ValidateEmailSubject() & ValidateEmailContent();
        }

        private bool ValidateEmailContent()
        {
            // triggerErrors true updates the field's Errors and IsValid so the view can display
            // them.
            return EmailContent.Validate(triggerErrors: true);
        }

        private bool ValidateEmailSubject()
        {
            return EmailSubject.Validate(triggerErrors: true);
        }

        private bool ValidateEmailAddress()
        {
            return EmailAddress.Validate(triggerErrors: true);
        }

        #endregion
    }
}
