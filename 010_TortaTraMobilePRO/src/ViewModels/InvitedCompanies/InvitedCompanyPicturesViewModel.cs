/*
 * Shows a project's pictures as a list of picture ids and opens a chosen picture in the project
 * picture page. ConfigureView sets ProjectId, which both the first load and the navigation
 * parameter use. OnViewAppearing fetches the ids once. A non-null PictureIds marks a finished
 * load, and a failed load leaves it null so the next appearance tries again. OpenPictureAsync uses
 * IsBusy as a gate, so taps are ignored while a load or another navigation is in progress.
 */
namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using TortaTra.Mobile.PRO.Application.Interfaces.Camera;
    using TortaTra.Mobile.PRO.Application.Interfaces.Media;
    using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
    using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
    using TortaTra.Mobile.PRO.Business.Interfaces.Services;
    using TortaTra.Mobile.PRO.Business.Models;
    using TortaTra.Mobile.PRO.NavigationParameters;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;
    using TortaTra.Mobile.PRO.ViewModels.Projects;

    using Xamarin.Forms;

    using INavigationService = TortaTra.Mobile.PRO.Services.INavigationService;

    public class InvitedCompanyPicturesViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IMessagingService _messagingService;
        private readonly IMediaService _mediaService;
        private readonly ICameraService _cameraService;
        private readonly INavigationService _navigationService;
        private int _projectId;
        /// <summary>
        /// Only ids are held here; this class does not load the picture data itself.
        /// </summary>
        private ObservableCollection<int> _pictureIds;
        private bool _noPicturesAvailable;

        /// <summary>
        /// Exposed with change notification because the value is passed on when a picture is
        /// opened.
        /// </summary>
        public int ProjectId
        {
            get => this._projectId;
            set => this.SetProperty(ref this._projectId, value);
        }

        public override string PageTitle => Resources.Resources.Pictures;

        public ObservableCollection<int> PictureIds
        {
            get => this._pictureIds;
            set => this.SetProperty(ref this._pictureIds, value);
        }

        public bool NoPicturesAvailable
        {
            get => this._noPicturesAvailable;

            set => this.SetProperty(ref this._noPicturesAvailable, value);
        }

        /// <summary>
        /// The command receives a Picture from the view, not an id from PictureIds.
        /// </summary>
        public ICommand OpenPictureCommand => new Command<Picture>(this.OpenPictureAsync);

        public InvitedCompanyPicturesViewModel(IAppSettingsService appSettingsService, IProjectService projectService, IMessagingService messagingService, IMediaService mediaService, ICameraService cameraService, INavigationService navigationService)
        {
            this._projectService = projectService;
            this._appSettingsService = appSettingsService;
            this._messagingService = messagingService;
            this._mediaService = mediaService;
            this._cameraService = cameraService;
            this._navigationService = navigationService;

            // Busy until the first OnViewAppearing finishes, so the page shows progress from the
            // start and OpenPictureAsync refuses taps until then.
            IsBusy = true;
        }

        public void ConfigureView(int id)
        {
            this.ProjectId = id;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            if (this.PictureIds != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;
            try
            {
                string accessToken = this._appSettingsService.GetAccessToken();

                IEnumerable<int> projectPictureIds = await this._projectService.GetProjectPictureIdsAsync(this._projectId, accessToken);

                // If the service returns null, the ObservableCollection constructor throws
                // ArgumentNullException; the catch below then leaves PictureIds null.
                this.PictureIds = new ObservableCollection<int>(projectPictureIds);

                if (!this.PictureIds.Any())
                {
                    this.NoPicturesAvailable = true;
                }
            }
            catch (Exception)
            {
                // PictureIds stays null, so the next appearance loads again.
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void OpenPictureAsync(Picture picture)
        {
            // IsBusy guards against re-entry: a second tap while the navigation is awaited returns
            // here instead of pushing the page twice.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // AllowActions is passed as false, the same flag the products view clears on each
                // of its products.
                var navigation = new ProjectPictureParameter { Picture = picture, ProjectId = this.ProjectId, AllowActions = false };
                await this._navigationService.NavigateToAsync<ProjectPictureViewModel, ProjectPictureParameter>(navigation, false);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
