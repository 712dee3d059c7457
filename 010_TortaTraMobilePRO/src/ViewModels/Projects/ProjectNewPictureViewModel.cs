/*
 * Backs the page that uploads a new picture to a project. ConfigureView supplies the image, title,
 * description and an optional project id. After SubscribeForMessages, a project id arriving under
 * MessageKey sets ProjectId, and an "image_edited" message replaces the image, title and
 * description. AddPictureAsync uploads either the image stream or the image file. On success it
 * shows an alert, resets the state, broadcasts "image_uploaded_successfully" and returns to or
 * opens the project aggregate page; when no id comes back it shows an error alert. The edit
 * command opens the picture page with the current values, and the share command shares the image
 * named after its title.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.Sharing;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Images;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectNewPictureViewModel 
        : ViewModelBase, 
          IParameterizedViewModel<ProjectNewPictureParameter>, 
          IMessagingReceiver
    {
        private string _imageTitle;
        private string _imageDescription;
        private ImageInfo _projectImage;
        /// <summary>
        /// Null means no project has been chosen; the upload sends a null id as 0, but the success
        /// path reads ProjectId.Value.
        /// </summary>
        private int? _projectId;
        private bool _projectIsSelected;
        private bool _selectionIsCompleted;
        private bool _hideViewWhileAddingImage;
        /// <summary>
        /// Holds the id returned by the last upload so ClearImageAddingFlow can put it in the
        /// uploaded message.
        /// </summary>
        private int? _pictureId;

        private readonly IMessagingService _messagingService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IProjectService _projectService;
        private readonly IAlertService _alertService;
        private readonly INavigationService _navigationService;
        private readonly IShareService _shareService;

        public override string PageTitle => Resources.Resources.AddImage;
        /// <summary>
        /// These are expression-bodied properties, so each read creates a new command instance.
        /// </summary>
        public ICommand CancelCommand => new Command(ResetSelectedItems);
        public ICommand AddPictureCommand => new AsyncCommand(AddPictureAsync);
        public ICommand EditPictureCommand => new AsyncCommand(EdintPictureAsync);
        public ICommand SharePictureCommand => new AsyncCommand(SharePictureAsync);

        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        /// <summary>
        /// SubscribeForMessages uses this key to receive the project chosen on another page.
        /// </summary>
        public string MessageKey => "project_selected_for_add_image";

        public bool HideViewWhileAddingImage
        {
            get => _hideViewWhileAddingImage;
            set => SetProperty(ref _hideViewWhileAddingImage, value);
        }
        public bool SelectionIsCompleted
        {
            get => _selectionIsCompleted;
            set => SetProperty(ref _selectionIsCompleted, value);
        }
        public bool ProjectsAreSelected
        {
            get => _projectIsSelected;
            // Passes CheckSelection to SetProperty, so that callback is what keeps
            // SelectionIsCompleted equal to this flag.
            set => SetProperty(ref _projectIsSelected, value, CheckSelection);
        }
        public int? ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }
        public ImageInfo ProjectImageInfo
        {
            get => _projectImage;
            set => SetProperty(ref _projectImage, value);
        }
        public string ImageDescription
        {
            get => _imageDescription;
            set => SetProperty(ref _imageDescription, value);
        }
        public string ImageTitle
        {
            get => _imageTitle;
            set => SetProperty(ref _imageTitle, value);
        }

        public ProjectNewPictureViewModel(
            IMessagingService messagingService,
            IAppSettingsService appSettingsService,
            IProjectService projectService,
            IAlertService alertService,
            INavigationService navigationService,
            IShareService shareService)
        {
            _messagingService = messagingService;
            _appSettingsService = appSettingsService;
            _projectService = projectService;
            _alertService = alertService;
            _navigationService = navigationService;
            _shareService = shareService;
        }

        /// <summary>
        /// The current image, title and description go to the picture page; edited values come back
        /// through the "image_edited" message handled by ImageEdited.
        /// </summary>
        private async Task EdintPictureAsync()
        {
            var parameter = new ProjectNewPictureParameter
            {
                ImageInfo = ProjectImageInfo,
                ImageTitle = ImageTitle,
                ImageDescription = ImageDescription
            };

            await _navigationService.NavigateToAsync<TakePictureViewModel, ProjectNewPictureParameter>(parameter);
        }

        /// <summary>
        /// Handles MessageKey messages by setting only ProjectId; ProjectsAreSelected is left
        /// unchanged.
        /// </summary>
        private void ProjectsSelected(ViewModelBase viewModelBase, int projectId)
        {
            ProjectId = projectId;
        }

        private void ImageEdited(ViewModelBase arg1, ImageEditedParameter parameter)
        {
            ProjectImageInfo = parameter.ImageInfo;
            ImageTitle = parameter.ImageTitle;
            ImageDescription = parameter.ImageDescription;
        }

        private void CheckSelection()
        {
            SelectionIsCompleted = ProjectsAreSelected;
        }

        /// <summary>
        /// Both values go through their setters, so clearing the flag can also update
        /// SelectionIsCompleted through CheckSelection.
        /// </summary>
        private void ResetSelectedItems()
        {
            ProjectId = default(int?);
            ProjectsAreSelected = false;
        }

        /// <summary>
        /// Busy state and the hidden view cover the whole upload; the finally block restores them
        /// after success, an error alert or an exception.
        /// </summary>
        private async Task AddPictureAsync()
        {
            int? pictureId = default;
            IsBusy = true;
            HideViewWhileAddingImage = true;
            try
            {
                var userUniqueId = _appSettingsService.GetCurrentUserUniqueId();
                var accessToken = _appSettingsService.GetAccessToken();

                // A stream image has no file path, so its extension is fixed as ".jpeg". File
                // images take the extension from their path, for example ".png" for a path ending
                // in "photo.png".
                if (ProjectImageInfo.ImageSource is StreamImageSource streamImageSource)
                {
                    var stream = await streamImageSource.ToStreamAsync();
                    pictureId = await _projectService.AddPictureToProjectAsync(ProjectId.GetValueOrDefault(),
                                                                                ImageTitle,
                                                                                ImageDescription,
                                                                                ".jpeg",
                                                                                isPrivate: false,
                                                                                stream,
                                                                                userUniqueId,
                                                                                accessToken);
                    _pictureId = pictureId;
                }
                else
                {
                    var extension = System.IO.Path.GetExtension(ProjectImageInfo.FilePath);
                    pictureId = await _projectService.AddPictureToProjectAsync(ProjectId.GetValueOrDefault(),
                                                                                ImageTitle,
                                                                                ImageDescription,
                                                                                extension,
                                                                                isPrivate: false,
                                                                                ProjectImageInfo.FilePath,
                                                                                userUniqueId,
                                                                                accessToken);
                    _pictureId = pictureId;
                }

                // A non-null id counts as success; a null id falls through to the error alert.
                if (pictureId != null)
                {
                    _alertService.DisplayShortAlert(Resources.Resources.ImageAddedSuccessfully);
                    // The id is read before ClearImageAddingFlow resets ProjectId, because the
                    // fallback navigation below still needs it.
                    var projectId = ProjectId.Value;
                    ClearImageAddingFlow();

                    // A false result means no aggregate page could be popped to, so one is opened
                    // for the uploaded project.
                    if (!await _navigationService.PopToAsync<ProjectAggregateViewModel>())
                    {
                        var parameter = new ProjectAggregateParameter
                        {
                            ProjectId = projectId
                        };

                        await _navigationService.NavigateToAsync<ProjectAggregateViewModel, ProjectAggregateParameter>(parameter);
                    }
                    return;
                }

                await DisplayErrorMessageAsync();
            }
            finally
            {
                IsBusy = false;
                HideViewWhileAddingImage = false;
            }
        }

        /// <summary>
        /// The message parameter is built from the current values before they are reset below, so
        /// this order must be kept. ProjectId must still hold a value here.
        /// </summary>
        private void ClearImageAddingFlow()
        {
            ImageAddedParameter imageAddedParamenter = new ImageAddedParameter
            {
                ImageInfo = ProjectImageInfo,
                ImageDescription = ImageDescription,
                ImageTitle = ImageTitle,
                ProjectId = ProjectId.Value
            };
            if (_pictureId.HasValue)
            {
                imageAddedParamenter.PictureId = _pictureId.Value;
            }

            // The image, title and description are reset so that the next time the page is shown
            // the flow starts from nothing.
            ProjectId = default;
            ProjectImageInfo = null;
            ImageTitle = string.Empty;
            ImageDescription = string.Empty;
            HideViewWhileAddingImage = false;
            // Writing the field directly skips the setter, so no change notification is raised,
            // CheckSelection does not run and SelectionIsCompleted keeps its value.
            _projectIsSelected = false;

            // The message is sent after the reset, but it carries the values captured in the
            // parameter above.
            _messagingService.Send<ProjectNewPictureViewModel, ImageAddedParameter>(this, "image_uploaded_successfully", imageAddedParamenter);
        }

        private async Task DisplayErrorMessageAsync()
        {
            await App.DisplayAlertAsync(Resources.Resources.ErrorOccurred,
                                        Resources.Resources.SomethingHappenedWhileAddingImage,
                                        Resources.Resources.Cancel);
        }

        private async Task SharePictureAsync()
        {
            // Without a title there is no file name to give, and without an image there is nothing
            // to share.
            if (string.IsNullOrEmpty(ImageTitle) || ProjectImageInfo == null)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // A stream image is shared under the title plus ".jpg", for example "Roof.jpg".
                // Any other image, including one with a null source, uses its file path and that
                // path's extension.
                if (ProjectImageInfo.ImageSource != null)
                {
                    if (ProjectImageInfo.ImageSource is StreamImageSource streamImageSource)
                    {
                        var fileName = ImageTitle + ".jpg";
                        await _shareService.ShareImageAsync(streamImageSource, fileName);
                        return;
                    }
                }

                var extension = System.IO.Path.GetExtension(ProjectImageInfo.FilePath);
                string file = ImageTitle + extension;
                await _shareService.ShareImageAsync(ProjectImageInfo.FilePath, file);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void ConfigureView(ProjectNewPictureParameter argument)
        {
            ProjectImageInfo = argument.ImageInfo;
            ImageTitle = argument.ImageTitle;
            ImageDescription = argument.ImageDescription;

            // An absent id in the parameter leaves any ProjectId already set by a message in
            // place.
            if (argument.ProjectId.HasValue)
            {
                ProjectId = argument.ProjectId;
            }

            // Brings SelectionIsCompleted in line with ProjectsAreSelected without waiting for a
            // property change.
            CheckSelection();
        }

        /// <summary>
        /// Registers two handlers: an int project id under MessageKey goes to ProjectsSelected, and
        /// an edited-image parameter under "image_edited" goes to ImageEdited.
        /// </summary>
        public void SubscribeForMessages()
        {
            _messagingService.Subscribe<ViewModelBase, int>(this, MessageKey, ProjectsSelected);
            _messagingService.Subscribe<ViewModelBase, ImageEditedParameter>(this, "image_edited", ImageEdited);
        }
    }
}
