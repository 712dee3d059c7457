/*
 * Backs the list of a project's pictures, held as picture ids and loaded once from the project
 * service the first time the view appears. New pictures are taken with the camera or picked from
 * the gallery, then handed to TakePictureViewModel, but only when AllowActions is set. Opening an
 * entry navigates to ProjectPictureViewModel with the project id and the same AllowActions flag.
 * SubscribeForMessages keeps the id list in step with the other pages by handling the updated,
 * removed and uploaded messages. IsBusy starts as true in the constructor and is cleared on
 * appearance.
 */
using PRO.NavigationParameters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Camera;
using TortaTra.Mobile.PRO.Application.Interfaces.Media;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Images;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using AppResources = TortaTra.Mobile.PRO.Resources.Resources;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    /// <summary>
    /// ConfigureView receives the project id and permission flag, and ReceiverId identifies this
    /// instance to the messaging service.
    /// </summary>
    public class ProjectPicturesViewModel : ViewModelBase, IParameterizedViewModel<ProjectPicturesParameter>, IMessagingReceiver
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IMessagingService _messagingService;
        private readonly IMediaService _mediaService;
        private readonly ICameraService _cameraService;
        private readonly INavigationService _navigationService;
        private readonly IAlertService _alertService;

        private int _projectId;
        /// <summary>
        /// Stays null until the first successful load; OnViewAppearing uses the null value to
        /// decide whether to fetch.
        /// </summary>
        private ObservableCollection<int> _pictureIds;
        /// <summary>
        /// Set only when a load returns no ids, and cleared when an uploaded image is added.
        /// </summary>
        private bool _noPicturesAvailable;
        private bool _allowActions;

        public int ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }

        public override string PageTitle => AppResources.Pictures;

        public ObservableCollection<int> PictureIds
        {
            get => _pictureIds;
            set => SetProperty(ref _pictureIds, value);
        }

        public bool NoPicturesAvailable
        {
            get => _noPicturesAvailable;
            set => SetProperty(ref _noPicturesAvailable, value);
        }

        public bool AllowActions
        {
            get => _allowActions;
            set => SetProperty(ref _allowActions, value);
        }

        public IAsyncCommand AddFromGalleryCommand
        {
            get { return new AsyncCommand(AddPictureFromGalleryAsync); }
        }

        public IAsyncCommand TakePictureCommand
        {
            get { return new AsyncCommand(TakePictureAsync); }
        }

        /// <summary>
        /// Takes the tapped Picture as its command parameter.
        /// </summary>
        public ICommand OpenPictureCommand
        {
            get { return new Command<Picture>(OpenPictureAsync); }
        }

        #region Messages

        /// <summary>
        /// A fresh Guid per instance, so each view model is a separate receiver.
        /// </summary>
        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        #endregion

        public ProjectPicturesViewModel(IAppSettingsService appSettingsService,
            IProjectService projectService,
            IMessagingService messagingService, 
            IMediaService mediaService, 
            ICameraService cameraService, 
            INavigationService navigationService, 
            IAlertService alertService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _messagingService = messagingService;
            _mediaService = mediaService;
            _cameraService = cameraService;
            _navigationService = navigationService;
            _alertService = alertService;
            // Starts busy, so the indicator shows until the first OnViewAppearing finishes or
            // finds the list already loaded.
            IsBusy = true;
        }

        public void ConfigureView(ProjectPicturesParameter projectPicturesParameter)
        {
            ProjectId = projectPicturesParameter.Id;
            AllowActions = projectPicturesParameter.AllowActions;
        }

        #region Overrides
        
        /// <summary>
        /// Loads ids only on the first successful appearance; later appearances reuse the list,
        /// which the message handlers keep current.
        /// </summary>
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            if (PictureIds != null)
            {
                // The constructor left IsBusy true, so it has to be cleared even when nothing is
                // fetched.
                IsBusy = false;
                return;
            }

            IsBusy = true;
            try
            {
                string accessToken = _appSettingsService.GetAccessToken();
                
                var pictureIds = await _projectService.GetProjectPictureIdsAsync(_projectId, accessToken);
                // Wrapping the ids in an ObservableCollection lets later Add, Remove and index
                // writes update the bound list in place. For example, an empty result gives an
                // empty collection, and NoPicturesAvailable becomes true.
                PictureIds = new ObservableCollection<int>(pictureIds);
                if (!PictureIds.Any())
                {
                    NoPicturesAvailable = true;
                }
            }
            catch (Exception)
            {
                // PictureIds stays null so the next appearance loads again.
            }
            finally
            {
                // stop the indicator
                IsBusy = false;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Subscribes the three handlers under the same keys the picture and upload pages send;
        /// must be called before those pages send, or the list will not follow their changes.
        /// </summary>
        public void SubscribeForMessages()
        {
            _messagingService.Subscribe<ViewModelBase, ProjectPictureUpdatedParameter>(this,
                "project_picture_updated", ProjectPictureUpdated, (ViewModelBase) null);
            
            _messagingService.Subscribe<ViewModelBase, ProjectPictureRemovedParameter>(this,
                "project_picture_removed", ProjectPictureRemoved, (ViewModelBase)null);

            _messagingService.Subscribe<ProjectNewPictureViewModel, ImageAddedParameter>(this,
                "image_uploaded_successfully", ImageUploadedSuccessfully, null);
        }

        /// <summary>
        /// Appends the new id to the end of the list and hides the empty-state flag if it was
        /// showing.
        /// </summary>
        private void ImageUploadedSuccessfully(ProjectNewPictureViewModel projectNewPictureViewModel, ImageAddedParameter parameter)
        {
            if (parameter != null)
            {
                PictureIds.Add(parameter.PictureId);
                if (NoPicturesAvailable)
                {
                    NoPicturesAvailable = false;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Ignores ids not in the list; otherwise removes the first occurrence of that id.
        /// </summary>
        private void ProjectPictureRemoved(ViewModelBase arg1, ProjectPictureRemovedParameter parameter)
        {
            if (!PictureIds.Any(pictureId => pictureId == parameter.PictureId))
            {
                return;
            }

            var foundPictureId = PictureIds.FirstOrDefault(pictureId => pictureId == parameter.PictureId);
            PictureIds.Remove(foundPictureId);
        }

        /// <summary>
        /// Looks up the position of the updated picture's id and writes the id back at that index.
        /// </summary>
        private void ProjectPictureUpdated(ViewModelBase sender, ProjectPictureUpdatedParameter parameter)
        {
            if (!PictureIds.Any(pictureId => pictureId == parameter.Picture.Id))
            {
                return;
            }

            var foundPictureId = PictureIds.FirstOrDefault(pictureId => pictureId == parameter.Picture.Id);
            var indexOfPictue = PictureIds.IndexOf(foundPictureId);

            // Writing through the indexer raises a Replace change on the collection, so the bound
            // item at that position is rebuilt.
            PictureIds[indexOfPictue] = parameter.Picture.Id;

            // Also raises a change for the whole property, so bindings to PictureIds itself reread
            // it.
            OnPropertyChanged(nameof(PictureIds));
        }

        /// <summary>
        /// Refuses with a snackbar when AllowActions is false; a null result from the camera
        /// returns without navigating.
        /// </summary>
        private async Task TakePictureAsync()
        {
            if (!AllowActions)
            {
                _alertService.DisplaySnackbar(AppResources.YouCannotMannageThosePictures);
                return;
            }
            
            var image = await _cameraService.TakePictureAsync();
            if (image == null)
                return;

            var parameter = new ProjectNewPictureParameter()
            {
                ImageInfo = image,
                ProjectId = _projectId
            };

            // The captured image and project id go to TakePictureViewModel, which handles the
            // upload.
            await _navigationService.NavigateToAsync<TakePictureViewModel, ProjectNewPictureParameter>(parameter);
        }

        /// <summary>
        /// The same flow as TakePictureAsync, except the picked stream is wrapped in a new
        /// ImageInfo as its ImageSource.
        /// </summary>
        private async Task AddPictureFromGalleryAsync()
        {
            if (!AllowActions)
            {
                _alertService.DisplaySnackbar(AppResources.YouCannotMannageThosePictures);
                return;
            }

            StreamImageSource picture =
                await _mediaService.PickPictureAsync();
            if (picture == null)
                return;

            var parameter = new ProjectNewPictureParameter()
            {
                ImageInfo = new ImageInfo()
                {
                    ImageSource = picture
                },
                ProjectId = _projectId
            };

            await _navigationService.NavigateToAsync<TakePictureViewModel, ProjectNewPictureParameter>(parameter);
        }

        /// <summary>
        /// The IsBusy guard ignores further taps until the navigation call returns, so one tap
        /// opens only one detail page.
        /// </summary>
        private async void OpenPictureAsync(Picture picture)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Passes this page's AllowActions on, so the detail page offers actions only when
                // this list does.
                var parameter = new ProjectPictureParameter()
                {
                    Picture = picture,
                    ProjectId = this.ProjectId,
                    AllowActions = this.AllowActions
                };
                await _navigationService.NavigateToAsync<ProjectPictureViewModel, ProjectPictureParameter>(parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}
