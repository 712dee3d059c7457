/*
 * Loads the map locations of a project once and keeps them for later appearances. ConfigureView
 * stores the project id. OnViewAppearing then calls LoadProjectsOnMapAsync, which asks the project
 * service for the project's location entries and keeps only those that carry a location. Locations
 * also serves as the load marker: non-null means loaded or loading, and null means load again.
 */
namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
    using TortaTra.Mobile.PRO.Business.Interfaces.Services;
    using TortaTra.Mobile.PRO.Business.Models;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;

    public class InvitedCompanyLocationsViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private IEnumerable<LocationModel> _locations;
        private int _parentProjectId;
        private bool _noLocationsAvailable;
        private string _searchText;

        public override string PageTitle => Resources.Resources.Map;

        public IEnumerable<LocationModel> Locations
        {
            get => this._locations;
            set => this.SetProperty(ref this._locations, value);
        }

        public bool NoLocationsAvailable
        {
            get => this._noLocationsAvailable;

            set => this.SetProperty(ref this._noLocationsAvailable, value);
        }

        public InvitedCompanyLocationsViewModel(IAppSettingsService appSettingsService, IProjectService projectService)
        {
            this._projectService = projectService;
            this._appSettingsService = appSettingsService;
        }

        public void ConfigureView(int parentProjectId)
        {
            this._parentProjectId = parentProjectId;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            if (Locations != null)
            {
                return;
            }

            // Set to an empty list before awaiting, so an appearance that arrives while the
            // request is still running hits the guard above and does not start a second load.
            Locations = new List<LocationModel>();
            IsBusy = true;
            try
            {
                await this.LoadProjectsOnMapAsync();
            }
            catch (Exception)
            {
                // Locations goes back to null, so the next appearance tries the load again.
                Locations = null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task LoadProjectsOnMapAsync()
        {
            // IsBusy is also set here so the method works on its own; when it is called from
            // OnViewAppearing, both finally blocks clear it.
            IsBusy = true;
            try
            {
                string accessToken = this._appSettingsService.GetAccessToken();
                IEnumerable<ProjectLocationInfo> usedProjectLocations = await this._projectService.GetProjectLocationsAsync(this._parentProjectId, accessToken);
                // Drops entries whose Location is null; for example, three entries with one
                // missing location give a list of two.
                this.Locations = usedProjectLocations.Select(upl => upl.Location).Where(l => l != null).ToList();

                // NoLocationsAvailable is set true only here, after a load that succeeded but
                // returned nothing.
                if (!this.Locations.Any())
                {
                    this.NoLocationsAvailable = true;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
