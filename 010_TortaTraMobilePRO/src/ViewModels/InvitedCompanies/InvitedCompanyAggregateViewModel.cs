/*
 * Builds a tabbed overview for one invited company. A navigation parameter supplies the company
 * id, the parent project id and, optionally, the company name. When the view appears, seven child
 * pages are resolved through the view factory, and each is configured with those ids. If no name
 * came with the parameter, it is fetched from the invited company service using the stored access
 * token. ConfigureView must run before the view appears, because every page and every service call
 * reads the ids it stores, and the maps command opens the locations view for the same company.
 */
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Views.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Services;

namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    public class InvitedCompanyAggregateViewModel : ViewModelBase, IParameterizedViewModel<InvitedCompanyAggregateParameter>
    {
        private readonly IViewFactory _viewFactory;
        private readonly INavigationService _navigationService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IInvitedCompanyService _invitedCompanyService;
        /// <summary>
        /// Both ids stay 0 until ConfigureView runs, and LoadPages and the name lookup pass them on
        /// unchanged.
        /// </summary>
        private int _invitedCompanyId;
        private int _parentProjectId;
        private string _invitedCompanyName;
        private IList<PageView> _pages;

        public override string PageTitle => Resources.Resources.InvitedCompanyOverview;
        public override string BackButtonTitle => Resources.Resources.Back;

        public string InvitedCompanyName
        {
            get => _invitedCompanyName;
            set => SetProperty(ref _invitedCompanyName, value);
        }

        public IList<PageView> Pages
        {
            get => _pages;
            set => SetProperty(ref _pages, value);
        }

        public ICommand NavigateToMapsCommand { get; set; }

        public InvitedCompanyAggregateViewModel(IViewFactory viewFactory,
            IAppSettingsService appSettingsService,
            INavigationService navigationService,
            IInvitedCompanyService invitedCompanyService)
        {
            _viewFactory = viewFactory;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _invitedCompanyService = invitedCompanyService;

            NavigateToMapsCommand = new AsyncCommand(NavigateToMapsAsync);
        }

        /// <summary>
        /// The name is set through the property so a bound title updates. A null or empty name here
        /// makes OnViewAppearing load the name from the service instead.
        /// </summary>
        public void ConfigureView(InvitedCompanyAggregateParameter invitedCompanyAggregateParameter)
        {
            _invitedCompanyId = invitedCompanyAggregateParameter.InvitedCompanyId;
            InvitedCompanyName = invitedCompanyAggregateParameter.InvitedCompanyName;
            _parentProjectId = invitedCompanyAggregateParameter.ParentProjectId;
        }

        public override void OnViewAppearing(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(InvitedCompanyName))
            {
                // This call is started without being awaited, so LoadPages runs at once and the
                // name shows up whenever the service call completes.
                LoadInvitedCompanyNameAsync();
            }

            LoadPages();
        }

        private async Task LoadInvitedCompanyNameAsync()
        {
            var accessToken = _appSettingsService.GetAccessToken();
            var companyInfo = await _invitedCompanyService.GetInvitedCompanyInfoAsync(_parentProjectId, _invitedCompanyId, accessToken);
            InvitedCompanyName = companyInfo.Name;
        }

        private void LoadPages()
        {
            // Pages are built only once. Later appearances keep the same list and page instances,
            // so the child view models are not configured again.
            if (Pages is not null && Pages.Any()) return;

            var pagesResult = new List<PageView>();

            var detailsParameter = new InvitedCompanyDetailsParameter
            {
                InvitedCompanyId = _invitedCompanyId,
                ParentProjectId = _parentProjectId
            };
            // Only the details page receives the parent project id. The other pages get just the
            // invited company id, and the sub-projects page gets it wrapped in a
            // SubProjectsParameter as Id.
            var detailsPage = _viewFactory.ResolveView<InvitedCompanyDetailsViewModel, InvitedCompanyDetailsParameter>(detailsParameter);
            pagesResult.Add(detailsPage);

            var subContractorsPage = _viewFactory.ResolveView<InvitedCompanySubContractorsViewModel, int>(_invitedCompanyId);
            pagesResult.Add(subContractorsPage);

            var subProjectsPage = _viewFactory.ResolveView<InvitedCompanySubProjectsViewModel, SubProjectsParameter>(new SubProjectsParameter
            {
                Id = _invitedCompanyId
            });
            pagesResult.Add(subProjectsPage);

            var productsPage = _viewFactory.ResolveView<InvitedCompanyProductsViewModel, int>(_invitedCompanyId);
            pagesResult.Add(productsPage);

            var documentsPage = _viewFactory.ResolveView<InvitedCompanyDocumentsViewModel, int>(_invitedCompanyId);
            pagesResult.Add(documentsPage);

            var sDSDocumentsPage = _viewFactory.ResolveView<InvitedCompanySDSDocumentsViewModel, int>(_invitedCompanyId);
            pagesResult.Add(sDSDocumentsPage);

            var picturesPage = _viewFactory.ResolveView<InvitedCompanyPicturesViewModel, int>(_invitedCompanyId);
            pagesResult.Add(picturesPage);

            // The list is assigned once, after all seven pages have been added, so the property
            // change is raised a single time rather than once per page.
            Pages = pagesResult;
        }

        private async Task NavigateToMapsAsync()
        {
            // Only the invited company id is passed on; the parent project id is not part of this
            // navigation.
            await _navigationService.NavigateToAsync<InvitedCompanyLocationsViewModel, int>(_invitedCompanyId);
        }
    }
}
