/*
 * Shows on a map the locations of the projects under a parent project id given to ConfigureView.
 * On an appearance where Locations is still null, it sets an empty list, fetches the project
 * locations with the stored access token and keeps only the entries whose Location is non-null.
 * NoLocationsAvailable is raised when nothing is left after filtering. A failed fetch resets
 * Locations to null, so the next appearance tries again.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Resources;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectLocationsViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private IEnumerable<LocationModel> _locations;
        private int _parentProjectId;
        /// <summary>
        /// This flag is only ever set to true here, never back to false.
        /// </summary>
        private bool _noLocationsAvailable;
        private string _searchText;

        public override string PageTitle => Resources.Resources.Map;

        public IEnumerable<LocationModel> Locations
        {
            get => _locations;
            set
            {
                SetProperty(ref _locations, value);
            }
        }
        public bool NoLocationsAvailable
        {
            get => _noLocationsAvailable;
            set => SetProperty(ref _noLocationsAvailable, value);
        }

        public ProjectLocationsViewModel(
            IAppSettingsService appSettingsService,
            IProjectService projectService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
        }

        public void ConfigureView(int parentProjectId)
        {
            _parentProjectId = parentProjectId;
        }

        public override async void OnViewAppearing(object sender, System.EventArgs e)
        {
            // Locations is null only before the first load or after a failed one, so later
            // appearances keep the loaded list.
            if (Locations != null)
            {
                return;
            }

            // Assigning an empty list before the await makes an appearance during the fetch return
            // early, so a second load is not started.
            Locations = new List<LocationModel>();
            IsBusy = true;
            try
            {
                await LoadProjectsOnMapAsync();
            }
            catch (System.Exception)
            {
                // Clearing the list here lets the early-return check allow a retry.
                Locations = null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task LoadProjectsOnMapAsync()
        {
            // The caller also sets IsBusy; this finally clears it first, and the caller's finally
            // clears it again.
            IsBusy = true;
            try
            {
                var accessToken = _appSettingsService.GetAccessToken();
                var projectLocations = await _projectService.GetProjectLocationsAsync(_parentProjectId, accessToken);

                // Results without a location are dropped; for example, three results where one has
                // a null Location give a list of two.
                Locations = projectLocations
                    .Select(upl =>
                    {
                        return upl.Location;
                    })
                    .Where(l => l != null)
                    .ToList();

                if (!Locations.Any())
                {
                    NoLocationsAvailable = true;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
