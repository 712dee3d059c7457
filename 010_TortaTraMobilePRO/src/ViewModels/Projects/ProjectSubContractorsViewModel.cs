/*
 * Lists the subcontractors of one project with search and sorting, plus navigation to a map of
 * their locations and to a supplier search. ConfigureView stores the project id; the first
 * appearance fetches the list with the current user's id and access token, caches it in
 * _allSubContractors and works out whether any entry has a usable location. The search and sort
 * commands then rebuild SubContractors from that cache without fetching again. The map command
 * passes the locations of whatever list is shown at that moment.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.InvitedCompanies;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Map;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectSubContractorsViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IFilterService _filterService;

        private IEnumerable<SortingFilterModel> _sortingOptions;
        private SortingFilterModel _currentSortingOption;
        private string _currentSearchText;
        /// <summary>
        /// Unfiltered fetch result; every refresh filters and sorts a fresh copy of it, so search
        /// and sort combine instead of stacking.
        /// </summary>
        private IEnumerable<ContractorMainInfo> _allSubContractors;

        public override string PageTitle => Resources.Resources.SubContractors;

        private ObservableCollection<ContractorMainInfo> _subContractors;
        public ObservableCollection<ContractorMainInfo> SubContractors
        {
            get => _subContractors;
            set => SetProperty(ref _subContractors, value);
        }

        private bool _noSubContractorsAvailable;
        public bool NoSubContractorsAvailable
        {
            get => _noSubContractorsAvailable;
            set => SetProperty(ref _noSubContractorsAvailable, value);
        }

        private bool _anySubContractorsWithLocations;
        /// <summary>
        /// Worked out once from the full fetched list; later searches and sorts leave it as it was,
        /// even when the shown subset has no locations.
        /// </summary>
        public bool AnySubContractorsWithLocations
        {
            get => _anySubContractorsWithLocations;
            set => SetProperty(ref _anySubContractorsWithLocations, value);
        }

        public IEnumerable<SortingFilterModel> SortingOptions
        {
            get => _sortingOptions;
            set => SetProperty(ref _sortingOptions, value);
        }

        private int _projectId;
        public int ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }

        /// <summary>
        /// Each read of this command and of NavigateToSearchCompaniesCommand builds a new
        /// AsyncCommand.
        /// </summary>
        public ICommand NavigateToMapsCommand
        {
            get 
            {
                return new AsyncCommand(NavigateToMapsAsync);
            }
        }

        public ICommand SortingOptionChangedCommand { get; set; }
        public ICommand SearchChangedCommand { get; set; }
        
        public ICommand NavigateToSearchCompaniesCommand
        {
            get
            {
                return new AsyncCommand(SearchCompaniesAsync);
            }
        }

        public ProjectSubContractorsViewModel(IAppSettingsService appSettingsService, IProjectService projectService,
            INavigationService navigationService, IFilterService filterService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _filterService = filterService;

            // The sort and search commands are made once; IsBusy starts true so the page shows
            // busy until the first appearance finishes.
            SortingOptionChangedCommand = new AsyncCommand(SortSubContractorsAsync);
            SearchChangedCommand = new AsyncCommand<string>(SearchSubContractorsAsync);

            IsBusy = true;
        }

        public void ConfigureView(int id)
        {
            ProjectId = id;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // A non-null list, even an empty one, means the fetch already succeeded, so later
            // appearances reuse it; IsBusy is cleared because the constructor set it.
            if (SubContractors != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;

            try
            {
                var accessToken = _appSettingsService.GetAccessToken();
                var userId = _appSettingsService.GetCurrentUserUniqueId();

                // The result may be null; it is treated like an empty list below.
                _allSubContractors = await _projectService.GetProjectSuppliersAsync(userId,
                    ProjectId, true, true, accessToken);

                if (_allSubContractors == null || !_allSubContractors.Any())
                {
                    // An empty collection rather than null, so the next appearance does not fetch
                    // again.
                    SubContractors = new ObservableCollection<ContractorMainInfo>();
                    NoSubContractorsAvailable = true;
                    AnySubContractorsWithLocations = false;
                }
                else
                {
                    SubContractors = new ObservableCollection<ContractorMainInfo>(_allSubContractors);

                    // True when at least one entry passes ContractorContainsLocation; for example,
                    // one contractor at (0, 0) and one with no location gives false.
                    AnySubContractorsWithLocations = SubContractors.Any(sp => ContractorContainsLocation(sp));
                }

                CreateSortingOptions();
            }
            catch (Exception)
            {
                // SubContractors stays null, so the next appearance fetches again.
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A location counts only if it exists and is not exactly (0, 0): latitude 0 with longitude
        /// 12.5 passes, while 0 and 0 is treated as no position.
        /// </summary>
        private static bool ContractorContainsLocation(ContractorMainInfo company)
        {
            return company.Location != null && (company.Location.Latitude != 0 || company.Location.Longitude != 0);
        }

        private async Task NavigateToMapsAsync()
        {
            // Uses the list as currently shown, which may be filtered, and drops only null
            // locations, so a (0, 0) location is still passed on. The query is deferred: the map
            // reads the collection instance captured here when it enumerates it, and the query is
            // null when SubContractors is null.
            var locations = SubContractors?
                .Select(sp => sp.Location)
                .Where(l => l != null);

            var parameter = new MapParameter
            {
                Locations = locations
            };

            await _navigationService.NavigateToAsync<MapViewModel, MapParameter>(parameter);
        }

        private async Task SortSubContractorsAsync()
        {
            // The option marked IsSelected, or null when none is marked; that null sort option
            // then goes to SortUsing.
            var selectedSortingOption = SortingOptions.FirstOrDefault(so => so.IsSelected);

            _currentSortingOption = selectedSortingOption;

            await RefreshSubContractorsAsync();
        }

        private async Task SearchSubContractorsAsync(string searchText)
        {
            // Unchanged text skips the rebuild; null and an empty string differ, so the first
            // empty search still rebuilds.
            if (_currentSearchText == searchText)
                return;
            
            _currentSearchText = searchText;

            await RefreshSubContractorsAsync();
        }

        private async Task RefreshSubContractorsAsync()
        {
            IsBusy = true;

            try
            {
                // Always works from the full cached list: the search filter runs first, then the
                // sort.
                var dataToDisplay = _allSubContractors
                    .FilterBySearchText(_currentSearchText)
                    .SortUsing(_currentSortingOption?.SortingOption);

                SubContractors = new ObservableCollection<ContractorMainInfo>(dataToDisplay);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task SearchCompaniesAsync()
        {
            // Passes the project id set by ConfigureView as the navigation parameter.
            await _navigationService.NavigateToAsync<InviteSupplierSearchViewModel, int>(ProjectId);
        }

        private void CreateSortingOptions()
        {
            // Fills the options only once, keeping the existing option objects and their
            // IsSelected marks.
            if (SortingOptions != null && SortingOptions.Any())
                return;

            SortingOptions = _filterService.GetDefaultSortingFilters();
        }
    }
}
