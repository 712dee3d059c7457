/*
 * Shows a project's summary by loading it when the page appears, using the id and project-id
 * string passed to ConfigureView. The project info and its responsible person are fetched in
 * parallel and merged, together with the passed ProjectIds string, into one ProjectDetailsModel
 * for the view. A failed fetch is swallowed, and the busy flag is always cleared.
 */
namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
    using TortaTra.Mobile.PRO.Application.Models.ViewModels;
    using TortaTra.Mobile.PRO.Business.Interfaces.Services;
    using TortaTra.Mobile.PRO.Resources;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;
    using global::PRO.NavigationParameters;
    using System;
    using System.Threading.Tasks;

    public class ProjectDetailsViewModel : ViewModelBase, IParameterizedViewModel<ProjectDetailsParameter>
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;

        private ProjectDetailsModel _projectInfo;
        private int _projectId;
        private string _projectIds;

        #region Public Properties

        public override string PageTitle => Resources.General;

        public ProjectDetailsModel ProjectInfo
        {
            get => _projectInfo;
            set => SetProperty(ref _projectInfo, value);
        }

        #endregion Public Properties

        public ProjectDetailsViewModel(
            IAppSettingsService appSettingsService,
            IProjectService projectService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;

            // Busy from construction, so the page shows its loading state until the first
            // appearance finishes.
            IsBusy = true;
        }

        /// <summary>
        /// Must run before OnViewAppearing, because the fetch uses _projectId, which is 0 until
        /// then.
        /// </summary>
        public void ConfigureView(ProjectDetailsParameter projectDetailsParameter)
        {
            _projectId = projectDetailsParameter.Id;
            _projectIds = projectDetailsParameter.ProjectIds;
        }

        /// <summary>
        /// async void because it handles a view event; any exception inside is caught here, so none
        /// escapes to the event source.
        /// </summary>
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // Skips the fetch only when the current model's Id already equals the requested
            // project id.
            if (ProjectInfo != null && ProjectInfo.Id == _projectId)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;
            try
            {
                var accessToken = _appSettingsService.GetAccessToken();
                var userUniqueId = _appSettingsService.GetCurrentUserUniqueId();

                var projectInfoTask = _projectService.GetProjectInfoAsync(userUniqueId, _projectId, accessToken);
                var projectResponsibleTask = _projectService.GetProjectResponsibleAsync(_projectId, accessToken);
                // WhenAll throws if either request fails, which jumps to the catch; on success,
                // reading .Result below does not block because both tasks have finished.
                await Task.WhenAll(projectInfoTask, projectResponsibleTask);

                ProjectInfo = new ProjectDetailsModel
                {
                    ProjectIds = _projectIds,
                    Address = projectInfoTask.Result.Address,
                    Name = projectInfoTask.Result.Name,
                    Postcode = projectInfoTask.Result.Postcode,
                    ResponsibleName = projectResponsibleTask.Result.Name,
                    ResponsibleEmail = projectResponsibleTask.Result.Email,
                };
            }
            catch (Exception)
            {
                // ProjectInfo keeps its previous value when either request fails.
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
