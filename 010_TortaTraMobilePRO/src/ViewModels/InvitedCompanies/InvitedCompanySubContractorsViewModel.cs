/*
 * Shows the suppliers of one project as a list that the user can search and sort. ConfigureView
 * stores the project id before the page appears. The first appearance fetches the full list once,
 * using the stored access token and user id, keeps it in _allSubContractors and publishes a copy
 * as SubContractors. Search and sort never call the service again: each rebuilds SubContractors
 * from the kept full list using both the latest search text and the selected sorting option. The
 * map command sends the locations of the items currently shown.
 */
namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Business.Interfaces.Services;
    using Business.Models;
    using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
    using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
    using TortaTra.Mobile.PRO.Application.Models.UserInterface;
    using TortaTra.Mobile.PRO.Extensions;
    using TortaTra.Mobile.PRO.NavigationParameters;
    using TortaTra.Mobile.PRO.Resources;
    using TortaTra.Mobile.PRO.Services;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;
    using Commands;

    /// <summary>
    /// ConfigureView has to run before OnViewAppearing, because the fetch reads ProjectId and does
    /// not check it.
    /// </summary>
    public class InvitedCompanySubContractorsViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        readonly IProjectService _projectService;
        readonly IAppSettingsService _appSettingsService;
        readonly INavigationService _navigationService;
        readonly IFilterService _filterService;

        IEnumerable<SortingFilterModel> _sortingOptions;
        SortingFilterModel _currentSortingOption;
        string _currentSearchText;

        /// <summary>
        /// Unfiltered result of the single fetch. Every search and sort starts from it, so clearing
        /// the search text brings back all items.
        /// </summary>
        IEnumerable<ContractorMainInfo> _allSubContractors;
        ObservableCollection<ContractorMainInfo> _subContractors;
        bool _noSubContractorsAvailable;
        bool _anySubContractorsWithLocations;

        int _projectId;

        public override string PageTitle => Resources.SubContractors;

        public ObservableCollection<ContractorMainInfo> SubContractors
        {
            get => _subContractors;
            set => SetProperty(ref _subContractors, value);
        }

        public bool NoSubContractorsAvailable
        {
            get => _noSubContractorsAvailable;
            set => SetProperty(ref _noSubContractorsAvailable, value);
        }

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

        public int ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }

        public ICommand NavigateToMapsCommand => new AsyncCommand(NavigateToMapsAsync);
        public ICommand SortingOptionChangedCommand { get; set; }
        public ICommand SearchChangedCommand { get; set; }

        public InvitedCompanySubContractorsViewModel(IAppSettingsService appSettingsService,
                                                     IProjectService projectService,
                                                     INavigationService navigationService,
                                                     IFilterService filterService)
        {
            this._projectService = projectService;
            this._appSettingsService = appSettingsService;
            this._navigationService = navigationService;
            this._filterService = filterService;

            // Built once here, so the view binds to the same command instances for the life of the
            // view model.
            SortingOptionChangedCommand = new AsyncCommand(SortSubContractorsAsync);
            SearchChangedCommand = new AsyncCommand<string>(SearchSubContractorsAsync);

            // Starts busy so the page shows its loading state until the first appearance finishes.
            IsBusy = true;
        }

        public void ConfigureView(int id)
        {
            ProjectId = id;
        }

        /// <summary>
        /// async void because it is an event handler. An exception from the fetch is caught here
        /// and leaves the list unloaded, so the next appearance fetches again; the finally block
        /// clears the busy flag.
        /// </summary>
        public override async void OnViewAppearing(object sender, System.EventArgs e)
        {
            // A non-null list means a fetch already succeeded, so later appearances reuse it
            // instead of fetching again.
            if (SubContractors != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;

            try
            {
                var accessToken = _appSettingsService.GetAccessToken();
                var currentUserId = _appSettingsService.GetCurrentUserUniqueId();

                _allSubContractors = await _projectService.GetProjectSuppliersAsync(currentUserId, ProjectId, true, true, accessToken);
                // Null and empty results both give an empty collection and raise the empty-state
                // flag, so after a successful fetch the view never binds to a null list.
                if (_allSubContractors == null || !_allSubContractors.Any())
                {
                    SubContractors = new ObservableCollection<ContractorMainInfo>();
                    NoSubContractorsAvailable = true;
                    AnySubContractorsWithLocations = false;
                }
                else
                {
                    SubContractors = new ObservableCollection<ContractorMainInfo>(_allSubContractors);
                    // True only if at least one item has a non-null location that is not exactly
                    // (0,0).
                    AnySubContractorsWithLocations = SubContractors.Any(sp => ContractorContainsLocation(sp));
                }

                // Runs on both branches, so the sort picker is filled even when the list is empty.
                CreateSortingOptions();
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        static bool ContractorContainsLocation(ContractorMainInfo company)
        {
            // Treats exactly (0,0) as no location. For example, Latitude 0 with Longitude 0 gives
            // false, while Latitude 0 with Longitude 12.5 gives true.
            return company.Location != null && !(company.Location.Latitude == 0 && company.Location.Longitude == 0);
        }

        async Task NavigateToMapsAsync()
        {
            // Drops only null locations, so (0,0) points still reach the map. It reads the
            // filtered and sorted list on screen, not the full list.
            var locations = SubContractors?.Select(sp => sp.Location).Where(l => l != null);

            var parameter = new MapParameter { Locations = locations };
            await _navigationService.NavigateToAsync<Map.MapViewModel, MapParameter>(parameter, false);
        }

        async Task SortSubContractorsAsync()
        {
            // Reads the option the view marked IsSelected. If none is selected, the current option
            // becomes null and the null-conditional below passes null to SortUsing.
            var selectedSortingOption = SortingOptions.FirstOrDefault(so => so.IsSelected);
            _currentSortingOption = selectedSortingOption;

            await RefreshSubContractorsAsync();
        }

        async Task SearchSubContractorsAsync(string searchText)
        {
            // Skips a rebuild when the text has not changed, for example when repeated events
            // carry the same string.
            if (_currentSearchText == searchText)
                return;

            _currentSearchText = searchText;

            await RefreshSubContractorsAsync();
        }

        async Task RefreshSubContractorsAsync()
        {
            IsBusy = true;

            try
            {
                // Filters first, then sorts, always starting from the kept full list, so each
                // rebuild reflects both the current text and the current sort.
                var subContractors = _allSubContractors
                    .FilterBySearchText(_currentSearchText)
                    .SortUsing(_currentSortingOption?.SortingOption);

                // Replaces the collection instead of editing it, so the view gets a single
                // property change per rebuild.
                SubContractors = new ObservableCollection<ContractorMainInfo>(subContractors);
            }
            finally
            {
                IsBusy = false;
            }
        }

        void CreateSortingOptions()
        {
            // Keeps existing options so the user's selection, stored in IsSelected, survives later
            // calls.
            if (SortingOptions != null && SortingOptions.Any())
                return;

            SortingOptions = _filterService.GetDefaultSortingFilters();
        }
    }
}
