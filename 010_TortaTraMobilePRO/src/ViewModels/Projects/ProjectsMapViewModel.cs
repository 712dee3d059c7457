/*
 * Shows the current user's project locations on a map and filters them by address locally. The
 * first appearance loads all locations once into _allLocations, and a "project_created_on_map"
 * message reloads them. Every load ends by reapplying the current search text, so Locations
 * reflects both the latest data and the filter. Searching never calls the service; it filters the
 * cached list in memory.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectsMapViewModel : ViewModelBase, IMessagingReceiver
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IMessagingService _messagingService;

        private IEnumerable<LocationModel> _locations;
        private bool _noLocationsAvailable;
        private string _searchText;
        /// <summary>
        /// Starts as an empty list, so a search before the first load shows nothing instead of
        /// failing.
        /// </summary>
        private IEnumerable<LocationModel> _allLocations = new List<LocationModel>();
        private bool _locationsRequested;

        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        public override string PageTitle => Resources.Resources.Map;

        public IEnumerable<LocationModel> Locations
        {
            get => _locations;
            set => SetProperty(ref _locations, value);
        }

        public bool NoLocationsAvailable
        {
            get => _noLocationsAvailable;
            set => SetProperty(ref _noLocationsAvailable, value);
        }

        public ICommand SearchCommand
        {
            get
            {
                // A plain synchronous Command, since filtering runs in memory; each read builds a
                // new one.
                return new Command<string>(SearchLocations);
            }
        }

        public ProjectsMapViewModel(IAppSettingsService appSettingsService, IProjectService projectService,
            IMessagingService messagingService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _messagingService = messagingService;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // The flag is set before the await, so a second appearance during the load does not
            // start another fetch; a search before the first appearance does not stop it.
            if (_locationsRequested)
                return;

            _locationsRequested = true;
            // An empty list is bound before the load so the map has a non-null source while it
            // waits.
            Locations = new List<LocationModel>();

            IsBusy = true;

            try
            {
                await LoadProjectsOnMapAsync();
            }
            catch (Exception)
            {
                // The next appearance tries the load again.
                _locationsRequested = false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void SubscribeForMessages()
        {
            _messagingService.Subscribe<ProjectCreateViewModel, ProjectCreatedParameter>(this,
                "project_created_on_map", AddCreatedProjectOnMap);
        }

        /// <summary>
        /// Exceptions are caught here because an async void handler has no caller that could catch
        /// them.
        /// </summary>
        private async void AddCreatedProjectOnMap(ProjectCreateViewModel arg1, ProjectCreatedParameter arg2)
        {
            try
            {
                await LoadProjectsOnMapAsync();
            }
            catch (Exception)
            {
                // The map keeps the locations it has.
            }
        }

        private void SearchLocations(string searchText)
        {
            // Null becomes an empty string, which then takes the branch that shows every location.
            if(searchText == null)
            {
                searchText = String.Empty;
            }

            _searchText = searchText;

            if (string.IsNullOrWhiteSpace(_searchText))
            {
                if (_allLocations != null)
                {
                    Locations = new List<LocationModel>(_allLocations);
                }

                return;
            }

            var loweredSearchText = _searchText.ToLower();

            // Case-insensitive substring match on Address, made by lowering both sides: "main"
            // matches "12 Main Street".
            var filteredLocations = _allLocations.Where(p => p.Address.ToLower().Contains(loweredSearchText)).ToList();

            Locations = new List<LocationModel>(filteredLocations);
        }

        private async Task LoadProjectsOnMapAsync()
        {
            var accessToken = _appSettingsService.GetAccessToken();
            var userId = _appSettingsService.GetCurrentUserUniqueId();

            var projectsLocations = await _projectService.GetUserProjectsLocationsAsync(userId,
                ProjectDataType.Info, accessToken);

            // Projects without a location are dropped before caching.
            _allLocations = projectsLocations.Select(upl => upl.Location).Where(l => l != null).ToList();

            // The flag follows each load, so a later reload that finds locations clears it.
            if (!_allLocations.Any())
            {
                NoLocationsAvailable = true;
            }
            else
            {
                NoLocationsAvailable = false;
            }

            // Reapplies the current search to the new data; on the first load _searchText is null,
            // so every location is shown.
            SearchLocations(_searchText);
        }
    }
}
