/*
 * Lets the user capture a photo with the camera, attach a title and description, and upload it to
 * a project. Each time the page appears it opens the camera, unless an image is already held or
 * _skipImageSelectionCurrentCycle is set. That flag keeps the page from reopening the camera when
 * it reappears after the camera or the project picker closes. The project id comes either from
 * ConfigureView or from a message under MessageKey, which works only after SubscribeForMessages is
 * called. Changes to the title, description, image or Project value rerun the completeness check
 * behind SelectionIsComplete, and SaveAsync validates again before uploading.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Camera;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Enums;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Validation;
using TortaTra.Mobile.PRO.Validation.Rules;
using TortaTra.Mobile.PRO.ViewModels.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Images
{
    public class TakePictureViewModel : ViewModelBase,
        IParameterizedViewModel<ProjectNewPictureParameter>,
        IMessagingReceiver
    {
        #region Private Variables

        /// <summary>
        /// Project wrapper checked by ProjectIsSelectedRule. Its ValueChanged event reruns the
        /// completeness check.
        /// </summary>
        private ValidatableObject<ProjectInfo> _project = new ValidatableObject<ProjectInfo>();
        /// <summary>
        /// Holds the captured or passed-in image. Null means there is no picture yet, which makes
        /// AddNewPictureAsync open the camera.
        /// </summary>
        private ValidatableObject<ImageInfo> _projectImage = new ValidatableObject<ImageInfo>();
        /// <summary>
        /// True while the camera is open. It is set around TakePictureAsync and by the camera
        /// started and closed commands, and OnViewDisappearing reads it.
        /// </summary>
        private bool _cameraIsOpen;
        private string _imageTitle;
        private string _imageDescription;
        private int? _pictureId;
        private bool _showPictureForm = true;
        /// <summary>
        /// When true, the next OnViewAppearing does not open the camera. It is set after a photo is
        /// taken, when a project arrives by message, and when the image is cleared. It is reset
        /// when the page disappears while the camera is closed.
        /// </summary>
        private bool _skipImageSelectionCurrentCycle;
        private readonly ICameraService _cameraService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IAlertService _alertService;
        private int? _projectId;
        private bool _selectionIsComplete;
        private bool _isSavingPicture;

        #endregion

        #region Page Data

        public override string PageTitle => Resources.Resources.Picture;
        public override AppIcon? PageIcon => AppIcon.NewPicturePage;
        /// <summary>
        /// File name passed to the camera service on every capture.
        /// </summary>
        public string TakePictureImageName => "new_project_picture.jpg";
        /// <summary>
        /// These three commands are built anew each time their property is read.
        /// </summary>
        public ICommand ClearCommand => new Command(ClearSelection);
        public ICommand SavePictureCommand => new AsyncCommand(SaveAsync);
        public ICommand AddNewPictureCommand => new AsyncCommand(AddNewPictureAsync);
        public ICommand CameraStartedCommand { get; set; }
        public ICommand CameraClosedCommand { get; set; }

        public ValidatableObject<ImageInfo> ProjectImageInfo
        {
            get => _projectImage;
            set => SetProperty(ref _projectImage, value);
        }

        public string ImageTitle
        {
            get => _imageTitle;
            set
            {
                SetProperty(ref _imageTitle, value);
                CheckIfSelectionIsCompleted();
            }
        }

        public string ImageDescription
        {
            get => _imageDescription;
            set
            {
                SetProperty(ref _imageDescription, value);
                CheckIfSelectionIsCompleted();
            }
        }

        public ValidatableObject<ProjectInfo> Project
        {
            get => _project;
            set => SetProperty(ref _project, value);
        }

        public int? ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }

        public bool SelectionIsComplete
        {
            get => _selectionIsComplete;
            set => SetProperty(ref _selectionIsComplete, value);
        }

        public bool ShowPictureForm
        {
            get => _showPictureForm;
            set => SetProperty(ref _showPictureForm, value);
        }

        public bool IsSavingPicture
        {
            get => _isSavingPicture;
            set => SetProperty(ref _isSavingPicture, value);
        }

        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Key the project picker sends under. The payload is the chosen project id.
        /// </summary>
        public string MessageKey => "project_selected_for_take_picture";

        #endregion

        public TakePictureViewModel(
            ICameraService cameraService,
            INavigationService navigationService,
            IMessagingService messagingService,
            IProjectService projectService,
            IAppSettingsService appSettingsService,
            IAlertService alertService)
        {
            _navigationService = navigationService;
            _cameraService = cameraService;
            _messagingService = messagingService;
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _alertService = alertService;

            AddValidations();

            CameraStartedCommand = new Command(OnCameraStarted);
            CameraClosedCommand = new Command(OnCameraClosed);
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // The IsBusy guard stops a second appearance from starting another camera session
            // while the first is still being awaited.
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                if (!_skipImageSelectionCurrentCycle)
                {
                    await AddNewPictureAsync();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void OnViewDisappearing(object sender, EventArgs e)
        {
            // If the camera is covering the page, the disappearance is part of a capture, so the
            // skip flag is kept and the return from the camera does not capture again. Otherwise
            // the flag is cleared, so the next real visit starts the camera.
            if (!_cameraIsOpen)
            {
                _skipImageSelectionCurrentCycle = false;
            }
        }

        #region IParameterizedValue Implementation

        public void ConfigureView(ProjectNewPictureParameter argument)
        {
            // A null argument leaves all state unchanged.
            if (argument != null)
            {
                ProjectId = argument.ProjectId;
                // A non-null image set here makes the next appearance skip the camera, because
                // AddNewPictureAsync captures only when the value is null.
                ProjectImageInfo.Value = argument.ImageInfo;
                ImageTitle = argument.ImageTitle;
                ImageDescription = argument.ImageDescription;
            }
        }

        #endregion

        #region IMessagingReceiver Implementation

        public void SubscribeForMessages()
        {
            _messagingService.Subscribe<ViewModelBase, int>(this, MessageKey, ProjectSelected);
        }

        #endregion

        #region Event Handlers

        private void ProjectSelected(ViewModelBase viewModelBase, int projectId)
        {
            // Returning from the project picker makes the page appear again, and this flag keeps
            // that appearance from opening the camera.
            _skipImageSelectionCurrentCycle = true;
            ProjectId = projectId;
            // The ProjectId setter does not run the check, so it is called here.
            CheckIfSelectionIsCompleted();
        }

        #endregion

        #region Private Methods

        private async Task SaveAsync()
        {
            // A tap made while an upload is running is ignored. This uses its own flag, separate
            // from IsBusy.
            if (IsSavingPicture)
            {
                return;
            }

            // ValidateControls calls Validate without the false argument that the completeness
            // check passes.
            if (!ValidateControls())
            {
                return;
            }

            IsSavingPicture = true;
            int? pictureId = null;

            try
            {
                Guid currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();
                string accessToken = _appSettingsService.GetAccessToken();

                // An in-memory camera image is uploaded as a stream with a fixed ".jpeg"
                // extension. Otherwise the file on disk is uploaded and its extension comes from
                // the path, so "photo.png" gives ".png".
                if (ProjectImageInfo.Value.ImageSource is StreamImageSource streamImageSource)
                {
                    var stream = await streamImageSource.ToStreamAsync();
                    // A missing ProjectId is sent as 0 through GetValueOrDefault.
                    pictureId = await _projectService.AddPictureToProjectAsync(ProjectId.GetValueOrDefault(), ImageTitle, ImageDescription,
                        ".jpeg", false, stream, currentUserUniqueId, accessToken);
                    _pictureId = pictureId;
                }
                else
                {
                    var extension = System.IO.Path.GetExtension(ProjectImageInfo.Value.FilePath);
                    pictureId = await _projectService.AddPictureToProjectAsync(ProjectId.GetValueOrDefault(), ImageTitle, ImageDescription,
                        extension, false, ProjectImageInfo.Value.FilePath, currentUserUniqueId, accessToken);
                    _pictureId = pictureId;
                }

                // A null id from the service shows no snackbar and keeps the entered title,
                // description and image, so the user can retry.
                if (pictureId.HasValue)
                {
                    _alertService.DisplaySnackbar(Resources.Resources.SuccessfullyAddedPicture);
                    ShowPictureForm = false;
                    // Keeps the project so more pictures can follow. Clearing the image also sets
                    // the skip flag through ProjectImageInfoValueChanged.
                    ClearSelection(true);
                }
            }
            finally
            {
                IsSavingPicture = false;
            }
        }

        private bool ValidateControls()
        {
            var result = true;
            // The && chain stops at the first failure, but the image check is a separate statement
            // and always runs, so the image validator updates even when the project check fails.
            result &= Project.Validate()
                            && !string.IsNullOrWhiteSpace(ImageTitle)
                            && !string.IsNullOrWhiteSpace(ImageDescription);
                            
            result &= ProjectImageInfo.Validate();

            return result;
        }

        private void CheckIfSelectionIsCompleted()
        {
            // Uses the same conditions as ValidateControls, but passes false to each Validate, and
            // every term is evaluated because &= does not short-circuit.
            var completed = true;

            completed &= Project.Validate(false);
            completed &= !string.IsNullOrWhiteSpace(ImageTitle);
            completed &= !string.IsNullOrWhiteSpace(ImageDescription);

            completed &= ProjectImageInfo.Validate(false);

            SelectionIsComplete = completed;
        }

        private void AddValidations()
        {
            Project.Validations.Add(new ProjectIsSelectedRule { ValidationMessage = Resources.Resources.RequiredWithStar });
            Project.ValueChanged += ValidationInputValueChanged;

            ProjectImageInfo.Validations.Add(new ImageSourceOrFilePathNotNull { ValidationMessage = Resources.Resources.RequiredWithStar });
            ProjectImageInfo.ValueChanged += ProjectImageInfoValueChanged;
        }

        private void ProjectImageInfoValueChanged(object sender, EventArgs e)
        {
            // Clearing the image, as after a save or the Clear command, sets the skip flag so the
            // page does not reopen the camera on its next appearance.
            if (ProjectImageInfo.Value == null)
            {
                _skipImageSelectionCurrentCycle = true;
            }

            ValidationInputValueChanged(sender, e);
        }

        private void ValidationInputValueChanged(object sender, EventArgs e)
        {
            CheckIfSelectionIsCompleted();
        }

        private void ClearSelection()
        {
            ClearSelection(false);
        }

        private void ClearSelection(bool keepProject)
        {
            // The Clear command drops the project too, while a successful save passes true to keep
            // it.
            if (!keepProject)
            {
                ProjectId = null;
            }

            ImageTitle = null;
            ImageDescription = null;
            ProjectImageInfo.Value = null;
        }

        private async Task AddNewPictureAsync()
        {
            // Reached from a page appearance and from AddNewPictureCommand. It does nothing while
            // an image is held, so the user has to clear the current one first.
            if (ProjectImageInfo.Value == null)
            {
                await TakePictureAsync();
                // The form is shown again even if the camera returned no image.
                ShowPictureForm = true;
            }
        }

        private async Task TakePictureAsync()
        {
            // The flag is true during the await, so when the camera covers the page,
            // OnViewDisappearing keeps the skip flag.
            _cameraIsOpen = true;
            ProjectImageInfo.Value = await _cameraService.TakePictureAsync(TakePictureImageName);
            _cameraIsOpen = false;

            // The page reappears when the camera closes, and this flag stops that appearance from
            // capturing again.
            _skipImageSelectionCurrentCycle = true;
        }


        private void OnCameraClosed(object obj)
        {
            _cameraIsOpen = false;
        }

        private void OnCameraStarted(object obj)
        {
            _cameraIsOpen = true;
        }

        #endregion
    }
}
