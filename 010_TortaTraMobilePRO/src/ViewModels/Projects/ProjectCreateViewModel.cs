/*
 * Collects and validates the fields of a new-project form, then creates the project through the
 * project service and announces the result. ConfigureView runs first and chooses between a
 * top-level project (null id) and a sub-project of a given parent, which sets the project type,
 * the parent id and the page title. On submit, each text field is checked against the rules that
 * AddValidations registered in the constructor, and the two dates are checked for order. Only when
 * every check passes is a Project built and sent to CreateProjectAsync with the current user id
 * and access token. After that succeeds, a success alert is shown, two messages carry the new id
 * and name, and the page is popped after a two-second pause.
 */
namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
    using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
    using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
    using TortaTra.Mobile.PRO.Business.Interfaces.Services;
    using TortaTra.Mobile.PRO.Business.Models;
    using TortaTra.Mobile.PRO.Commands;
    using TortaTra.Mobile.PRO.Core.Enums;
    using TortaTra.Mobile.PRO.Resources;
    using TortaTra.Mobile.PRO.Services;
    using TortaTra.Mobile.PRO.Validation;
    using TortaTra.Mobile.PRO.Validation.Rules;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;

    /// <summary>
    /// Receives a nullable parent project id through ConfigureView; null means the new project has
    /// no parent.
    /// </summary>
    public class ProjectCreateViewModel : ViewModelBase, IParameterizedViewModel<int?>
    {
        /// <summary>
        /// Each form field is a ValidatableObject, so its value and its validation rules travel
        /// together and the view binds to both.
        /// </summary>
        private ValidatableObject<string> _projectName = new ValidatableObject<string>();
        private ValidatableObject<string> _projectId = new ValidatableObject<string>();
        private ValidatableObject<string> _emailAddress = new ValidatableObject<string>();
        private ValidatableObject<string> _phoneNumber = new ValidatableObject<string>();
        private ValidatableObject<string> _address = new ValidatableObject<string>();
        private ValidatableObject<string> _postalCode = new ValidatableObject<string>();
        private ValidatableObject<string> _city = new ValidatableObject<string>();
        private ValidatableObject<string> _contactName = new ValidatableObject<string>();
        private ValidatableObject<string> _contactEmail = new ValidatableObject<string>();
        private ValidatableObject<string> _contactPhoneNumber = new ValidatableObject<string>();
        /// <summary>
        /// Field initializers run in declaration order, so the start date is read before the end
        /// date and an untouched form satisfies StartDate &lt;= EstimatedEndDate.
        /// </summary>
        private ValidatableObject<DateTime> _startDate = new ValidatableObject<DateTime>(DateTime.Now);
        private ValidatableObject<DateTime> _estimatedEndDate = new ValidatableObject<DateTime>(DateTime.Now);
        /// <summary>
        /// Stays 0 for a top-level project, and that 0 is still sent as ParentProjectId.
        /// </summary>
        private int _parentProjectId;
        /// <summary>
        /// Starts as the create title; ConfigureView swaps in the sub-project title.
        /// </summary>
        private string _pageTitle = Resources.ProjectCreate;
        private ProjectDataType _projectType;
        private IProjectService _projectService;
        private IAppSettingsService _appSettingsService;
        private INavigationService _navigationService;
        private IMessagingService _messagingService;

        public ProjectCreateViewModel(
            IProjectService projectService,
            IAppSettingsService appSettingsService,
            INavigationService navigationService,
            IMessagingService messagingService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;

            // The rules are attached to the current field instances, so a field object later
            // replaced through its setter would carry none of these rules.
            AddValidations();
        }

        /// <summary>
        /// Computed from a field, so a change to _pageTitle is not seen by bindings until it is
        /// announced.
        /// </summary>
        public override string PageTitle => _pageTitle;

        public ValidatableObject<string> ProjectName
        {
            get => _projectName;
            set => SetProperty(ref _projectName, value);
        }

        public ValidatableObject<string> ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }

        public ValidatableObject<string> EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public ValidatableObject<string> PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        public ValidatableObject<string> Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        public ValidatableObject<string> PostalCode
        {
            get => _postalCode;
            set => SetProperty(ref _postalCode, value);
        }

        public ValidatableObject<string> City
        {
            get => _city;
            set => SetProperty(ref _city, value);
        }

        public ValidatableObject<string> ContactName
        {
            get => _contactName;
            set => SetProperty(ref _contactName, value);
        }

        public ValidatableObject<string> ContactEmail
        {
            get => _contactEmail;
            set => SetProperty(ref _contactEmail, value);
        }

        public ValidatableObject<string> ContactPhoneNumber
        {
            get => _contactPhoneNumber;
            set => SetProperty(ref _contactPhoneNumber, value);
        }

        public ValidatableObject<DateTime> StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }

        public ValidatableObject<DateTime> EstimatedEndDate
        {
            get => _estimatedEndDate;
            set => SetProperty(ref _estimatedEndDate, value);
        }

        /// <summary>
        /// Each read of this property builds a new AsyncCommand around CancelAsync.
        /// </summary>
        public ICommand CancelCommand => new AsyncCommand(() => CancelAsync());

        public ICommand SubmitProjectDataCommand => new AsyncCommand(() => SubmitProjectDataAsync());

        /// <summary>
        /// Example: ConfigureView(null) gives a Parent project with ParentProjectId 0;
        /// ConfigureView(42) gives a SubProject under project 42 with the sub-project title.
        /// </summary>
        public void ConfigureView(int? id)
        {
            if (id == null)
            {
                _projectType = ProjectDataType.Parent;
            }
            else
            {
                _parentProjectId = id.Value;
                _projectType = ProjectDataType.SubProject;
                _pageTitle = Resources.SubProjectCreate;
                // PageTitle has no setter, so the new title is announced explicitly here.
                InvokeTitleUpdate();
            }
        }

        public async Task SubmitProjectDataAsync()
        {
            // A failed check returns before IsBusy is set, so the form stays editable and shows
            // its error messages.
            var vaildControls = await ValidateControls();
            if (!vaildControls)
            {
                return;
            }

            IsBusy = true;

            // There is no catch, so a failure in CreateProjectAsync or the alert passes to the
            // caller; finally still clears IsBusy.
            try
            {
                var project = new Project
                {
                    Name = ProjectName.Value,
                    ProjectIdName = ProjectId.Value,
                    Email = EmailAddress.Value,
                    PhoneNumber = PhoneNumber.Value,
                    Address = Address.Value,
                    PostalCode = PostalCode.Value,
                    City = City.Value,
                    StartDate = StartDate.Value,
                    EstimatedEndDate = EstimatedEndDate.Value,
                    ResponsibleName = ContactName.Value,
                    ResponsibleEmail = ContactEmail.Value,
                    ResponsiblePhoneNumber = ContactPhoneNumber.Value,
                    ProjectType = _projectType,
                    ParentProjectId = _parentProjectId
                };

                // The user id and token are read on every submit rather than cached, so they
                // reflect the current settings.
                var userUniqueId = _appSettingsService.GetCurrentUserUniqueId();
                var accessToken = _appSettingsService.GetAccessToken();
                var projectId = await _projectService.CreateProjectAsync(
                    project,
                    userUniqueId,
                    accessToken);

                // The name comes from the form value, while the id is the one CreateProjectAsync
                // returned.
                var projectCreated = new ProjectCreatedParameter
                {
                    Id = projectId,
                    Name = ProjectName.Value,
                };

                await App.DisplayAlertAsync(
                        Resources.Success,
                        Resources.ProjectCreatedSuccessfully,
                        Resources.OK);

                // Both keys carry the same payload, so listeners on either key, such as a project
                // list or a map, receive the new project.
                _messagingService.Send(this, "project_created", projectCreated);
                _messagingService.Send(this, "project_created_on_map", projectCreated);

                // The finally block runs only after the pop, so IsBusy stays true during this
                // pause and the navigation.
                await Task.Delay(2000);
                await _navigationService.PopAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Each result is combined with &amp;= instead of &amp;&amp;, so every field is validated
        /// and shows its own message even after an earlier field fails.
        /// </summary>
        private async Task<bool> ValidateControls()
        {
            var result = true;

            result &= ProjectName.Validate(true);
            result &= ProjectId.Validate(true);
            result &= PhoneNumber.Validate(true);
            result &= EmailAddress.Validate(true);
            result &= Address.Validate(true);
            result &= PostalCode.Validate(true);
            result &= City.Validate(true);
            result &= ContactName.Validate(true);
            result &= ContactEmail.Validate(true);
            result &= ContactPhoneNumber.Validate(true);

            // The date check runs even when a field has already failed, so its alert can appear
            // alongside the field errors.
            var areDatesValid = await ValidateDates();

            result = result && areDatesValid;

            return result;
        }

        private async Task<bool> ValidateDates()
        {
            // Equal dates pass; only a start date later than the estimated end date fails.
            var isValid = StartDate.Value <= EstimatedEndDate.Value;

            if (!isValid)
            {
                // Unlike the field rules, this error is reported through an alert and not through
                // a field message.
                await App.DisplayAlertAsync(Resources.IncorrectInput, Resources.IncorrectFromToDates, Resources.OK);
            }

            return isValid;
        }

        /// <summary>
        /// The emails and the postal code each get an emptiness rule and then a format rule; the
        /// phone numbers, the name, the id, the address and the city only need to be non-empty.
        /// </summary>
        private void AddValidations()
        {
            ProjectName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });

            ProjectId.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });

            PhoneNumber.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });

            EmailAddress.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });

            EmailAddress.Validations.Add(new EmailRule<string>
            {
                ValidationMessage = Resources.EmailAddressIsInvalid,
            });

            Address.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });

            PostalCode.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });

            PostalCode.Validations.Add(new PostalCodeRule<string>
            {
                ValidationMessage = Resources.InvalidPostalCodeFormat,
            });

            City.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });

            ContactName.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });

            ContactEmail.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });

            ContactEmail.Validations.Add(new EmailRule<string>
            {
                ValidationMessage = Resources.EmailAddressIsInvalid,
            });

            ContactPhoneNumber.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Resources.RequiredWithStar,
            });
        }

        /// <summary>
        /// Leaves the page without saving, and no message is sent.
        /// </summary>
        private async Task CancelAsync()
        {
            await _navigationService.PopAsync();
        }
    }
}
