/*
 * Loads the General tab of an invited company. ConfigureView stores the company and parent project
 * ids and marks the view busy. Each appearance then fetches the company info and the project
 * responsible in parallel and merges both into one ProjectDetailsModel. A loaded model whose Id
 * equals the stored company id is reused instead of being fetched again.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.ViewModels;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    public class InvitedCompanyDetailsViewModel : ViewModelBase, IParameterizedViewModel<InvitedCompanyDetailsParameter>
    {
        private readonly IInvitedCompanyService _invitedCompanyService;
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private int _invitedCompanyId;
        private int _parentProjectId;
        private ProjectDetailsModel _projectInfo;

        public override string PageTitle => Resources.Resources.General;
        public ProjectDetailsModel ProjectInfo
        {
            get => _projectInfo;
            set => SetProperty(ref _projectInfo, value);
        }

        public InvitedCompanyDetailsViewModel(IAppSettingsService appSettingsService,
            IInvitedCompanyService invitedCompanyService,
            IProjectService projectService)
        {
            _invitedCompanyService = invitedCompanyService;
            _appSettingsService = appSettingsService;
            _projectService = projectService;
        }

        public void ConfigureView(InvitedCompanyDetailsParameter invitedCompanyDetailsParameter)
        {
            _invitedCompanyId = invitedCompanyDetailsParameter.InvitedCompanyId;
            _parentProjectId = invitedCompanyDetailsParameter.ParentProjectId;
            // IsBusy is set here so the busy indicator shows from the start, before
            // OnViewAppearing begins its requests.
            IsBusy = true;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // This skips reloading when the shown model already belongs to this company. IsBusy is
            // still cleared, because ConfigureView set it.
            if (ProjectInfo is not null && ProjectInfo.Id == _invitedCompanyId)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;

            try
            {
                var accesToken = _appSettingsService.GetAccessToken();
                var projectInfoTask = _invitedCompanyService.GetInvitedCompanyInfoAsync(_parentProjectId, _invitedCompanyId, accesToken);
                // Both requests are started before either is awaited, so they run together. The
                // responsible lookup is keyed by the invited company id, not by the parent project
                // id.
                var projectResponsibleTask = _projectService.GetProjectResponsibleAsync(_invitedCompanyId, accesToken);

                // Once WhenAll completes, reading Result on either task returns at once without
                // blocking.
                await Task.WhenAll(projectInfoTask, projectResponsibleTask);

                ProjectInfo = new ProjectDetailsModel
                {
                    Id = projectInfoTask.Result.Id,
                    Address = projectInfoTask.Result.Address,
                    City = projectInfoTask.Result.City,
                    Name = projectInfoTask.Result.Name,
                    Postcode = projectInfoTask.Result.Postcode,
                    ResponsibleName = projectResponsibleTask.Result.Name,
                    ResponsibleEmail = projectResponsibleTask.Result.Email
                };
            }
            catch (Exception)
            {
            }
            finally
            {
                // This runs on success and on any exception, so the busy indicator always ends.
                IsBusy = false;
            }
        }
    }
}
