/*
 * Backs a page for sending feedback about a product to a project's responsible contact.
 * ConfigureView stores the project, the product and whether the project contains that product.
 * Each time the view appears, the responsible contact and the project address are fetched
 * separately unless they are already loaded, and each has its own loading flag. Tapping the
 * project opens the project aggregate page, and tapping the address opens a map. The call and
 * email commands hand the contact's mobile number or email address to the device service. The
 * email subject and body are built from the product, its supplier, the user's company and the
 * project, and the title and footer wording depend on whether the project contains the product.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using PRO.NavigationParameters;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectFeedbackViewModel : ViewModelBase, IParameterizedViewModel<ProjectFeedbackParameter>
    {
        /// <summary>
        /// Both loading flags start true, so the page shows a loading state until the first fetch
        /// finishes or OnViewAppearing finds both values already present.
        /// </summary>
        private bool _isLoadingResponsibleContact = true;
        private bool _isLoadingProjectAddress = true;
        private readonly INavigationService _navigationService;
        private readonly Application.Interfaces.Settings.IAppSettingsService _appSettingsService;
        private readonly IProjectService _projectService;
        private readonly IProductService _productService;
        private readonly Application.Interfaces.Device.IDeviceService _deviceService;
        private readonly ICompanyService _companyService;
        /// <summary>
        /// Set only by ConfigureView; the email command reads its Name, Nobbnr, Gtin and
        /// ProductDistributorId, so ConfigureView must run before that command is used.
        /// </summary>
        private MessagedObservableProduct _product;
        /// <summary>
        /// Chooses between the found-product and not-found-product title and footer wording of the
        /// email.
        /// </summary>
        private bool _projectContainsProduct;
        private ProjectMainInfo _project;
        private Responsible _responsibleContact;
        private AddressModel _projectAddress;

        public ProjectMainInfo Project
        {
            get => _project;
            set => SetProperty(ref _project, value);
        }

        public bool IsLoadingResponsibleContact
        {
            get => _isLoadingResponsibleContact;
            set => SetProperty(ref _isLoadingResponsibleContact, value);
        }

        public Responsible ResponsibleContact
        {
            get => _responsibleContact;
            set => SetProperty(ref _responsibleContact, value);
        }

        public bool IsLoadingProjectAddress
        {
            get => _isLoadingProjectAddress;
            set => SetProperty(ref _isLoadingProjectAddress, value);
        }

        public AddressModel ProjectAddress
        {
            get => _projectAddress;
            set => SetProperty(ref _projectAddress, value);
        }

        public override string PageTitle => Resources.Resources.SendFeedbackToProject;

        public override string BackButtonTitle => Resources.Resources.Back;

        public ICommand ProjectTappedCommand { get; set; }
        public ICommand AddressTappedCommand { get; set; }
        public ICommand CallCommand { get; set; }
        public ICommand EmailCommand { get; set; }

        public ProjectFeedbackViewModel(
            INavigationService navigationService,
            Application.Interfaces.Settings.IAppSettingsService appSettingsService,
            IProjectService projectService,
            IProductService productService,
            Application.Interfaces.Device.IDeviceService deviceService,
            ICompanyService companyService)
        {
            _navigationService = navigationService;
            _appSettingsService = appSettingsService;
            _projectService = projectService;
            _productService = productService;
            _deviceService = deviceService;
            _companyService = companyService;

            // The commands are created once here and stay the same instances for the life of the
            // view model.
            ProjectTappedCommand = new AsyncCommand(NavigateToProjectOverviewAsync);
            AddressTappedCommand = new AsyncCommand(NavigateToProjectAddressAsync);
            CallCommand = new Command(CallProjectResponsible);
            EmailCommand = new AsyncCommand(EmailProjectResponsible);
        }

        /// <summary>
        /// Must run before the view appears, because both loaders read Project.Id.
        /// </summary>
        public void ConfigureView(ProjectFeedbackParameter parameter)
        {
            Project = parameter.Project;
            _product = parameter.Product;
            _projectContainsProduct = parameter.ProjectContainsProduct;
        }

        public override void OnViewAppearing(object sender, EventArgs e)
        {
            // When both values survived an earlier appearance, only the flags are cleared, so
            // returning to the page does not fetch again.
            if (ProjectAddress != null && ResponsibleContact != null)
            {
                IsLoadingProjectAddress = false;
                IsLoadingResponsibleContact = false;
                return;
            }

            // A single token is read here and shared by both loads.
            var accessToken = _appSettingsService.GetAccessToken();

            if (ResponsibleContact == null)
            {
                // Fire-and-forget async void: an exception thrown by the service is caught inside
                // the loader.
                LoadResponsibleContactAsync(accessToken);
            }

            // The two loads are started one after the other without awaiting, so they run at the
            // same time and each clears only its own flag.
            if (ProjectAddress == null)
            {
                LoadProjectAddressAsync(accessToken);
            }
        }

        private async void LoadResponsibleContactAsync(string accessToken)
        {
            // Set again here because a retry after a failed load would otherwise leave the flag
            // false from the earlier finally block.
            IsLoadingResponsibleContact = true;
            try
            {
                ResponsibleContact = await _projectService.GetProjectResponsibleAsync(Project.Id, accessToken);
            }
            catch (Exception)
            {
                // Left null so the next appearance tries again.
            }
            finally
            {
                IsLoadingResponsibleContact = false;
            }
        }

        private async void LoadProjectAddressAsync(string accessToken)
        {
            IsLoadingProjectAddress = true;
            try
            {
                ProjectAddress = await _projectService.GetProjectAddressAsync(Project.Id, accessToken);
            }
            catch (Exception)
            {
                // Left null so the next appearance tries again.
            }
            finally
            {
                IsLoadingProjectAddress = false;
            }
        }

        private async Task NavigateToProjectOverviewAsync()
        {
            // Without a project from ConfigureView there is no id to navigate with, so the tap
            // does nothing.
            if (Project == null)
            {
                return;
            }

            var parameter = new ProjectAggregateParameter
            {
                ProjectId = Project.Id,
                ProjectName = Project.Name
            };
            await _navigationService.NavigateToAsync<ProjectAggregateViewModel, ProjectAggregateParameter>(parameter);
        }

        private async Task NavigateToProjectAddressAsync()
        {
            if (ProjectAddress == null)
            {
                return;
            }

            // The geocoding text is postcode, city and street joined by single spaces; a null part
            // concatenates as an empty string, which leaves an extra space.
            var parameter = new MapParameter
            {
                AddressToGeocode = ProjectAddress.Postcode + " " + ProjectAddress.City + " " + ProjectAddress.Address
            };
            await _navigationService.NavigateToAsync<TortaTra.Mobile.PRO.ViewModels.Map.MapViewModel, MapParameter>(parameter);
        }

        private void CallProjectResponsible()
        {
            // A contact that is not loaded yet, failed to load or has a blank mobile number makes
            // the tap do nothing.
            if (string.IsNullOrWhiteSpace(ResponsibleContact?.Mobile))
            {
                return;
            }

            _deviceService.NavigateToCallPhoneNumber(ResponsibleContact.Mobile);
        }

        private async Task EmailProjectResponsible()
        {
            if (string.IsNullOrWhiteSpace(ResponsibleContact?.Email))
            {
                return;
            }

            // The product name replaces the placeholder in the subject template; a null name
            // removes the placeholder, because string.Replace treats a null replacement as empty.
            var subject = Resources.Resources.FeedbackEmailSubjectBody.Replace("{product_name_placeholder}", _product.Name);
            var body = await GenerateMailBodyAsync();
            _deviceService.NavigateToSendEmail(ResponsibleContact.Email, subject, body);
        }

        /// <summary>
        /// The body lines are, in order: the title followed by a colon, the product name, the
        /// Nobbnr and GTIN lines when they are non-null, the supplier when the lookup returns one,
        /// the client company, the project name, the project ids and the footer. The two service
        /// lookups are awaited one after the other.
        /// </summary>
        private async Task<string> GenerateMailBodyAsync()
        {
            StringBuilder body = new StringBuilder();
            var title = GetMailTitle();
            body.AppendLine(title + ":");
            body.AppendLine(_product.Name ?? "");

            if (_product.Nobbnr != null)
            {
                body.AppendLine(Resources.Resources.FeedbackEmailBodyNobbnr + " : " + _product.Nobbnr);
            }
            if (_product.Gtin != null)
            {
                body.AppendLine(Resources.Resources.FeedbackEmailBodyGTIN + " : " + _product.Gtin);
            }

            // This lookup takes no access token; a null result leaves the supplier line out.
            var productSupplier = await _productService.GetProductSupplierAsync(_product.ProductDistributorId);
            if (productSupplier != null)
            {
                body.AppendLine(Resources.Resources.FeedbackEmailBodySupplier + " : " + productSupplier.Name);
            }

            var clientCompany = await GetClientCompanyAsync();
            // This line is always written; a null company still produces the label followed by " :
            // ".
            body.AppendLine(Resources.Resources.FeedbackEmailBodyClient + " : " + clientCompany);

            body.AppendLine(Resources.Resources.FeedbackEmailBodyProjectName + " : " + _project.Name);
            body.AppendLine(Resources.Resources.FeedbackEmailBodyProjectId + " : " + _project.ProjectIds);

            var footer = GetMailFooter();

            body.AppendLine(footer ?? "");

            return body.ToString();
        }

        private async Task<string> GetClientCompanyAsync()
        {
            var userUniqueId = _appSettingsService.GetCurrentUserUniqueId();
            var accessToken = _appSettingsService.GetAccessToken();
            return await _companyService.GetCompanyForContactIdAsync(userUniqueId, accessToken);
        }

        /// <summary>
        /// Both strings are built, but only one is returned. When the project does not contain the
        /// product, the not-found title with the project name inserted is used.
        /// </summary>
        private string GetMailTitle()
        {
            var title = Resources.Resources.FeedbackEmailBodyTitleForFoundProduct;
            var titleNotFoundProduct = Resources.Resources.FeedbackEmailBodyTitleForNotFoundProduct.Replace("{project_name_placeholder}", _project.Name);
            if (!_projectContainsProduct)
            {
                return titleNotFoundProduct;
            }
            return title;
        }

        /// <summary>
        /// When the product is in the project, the footer is a label ending in " : "; otherwise it
        /// is the standalone footer text.
        /// </summary>
        private string GetMailFooter()
        {
            var footerContainProduct = Resources.Resources.FeedbackEmailBodyText + " : ";
            var footerNotContainProduct = Resources.Resources.FeedbackEmailBodyFooter;
            if (!_projectContainsProduct)
            {
                return footerNotContainProduct;
            }
            return footerContainProduct;
        }
    }
}
