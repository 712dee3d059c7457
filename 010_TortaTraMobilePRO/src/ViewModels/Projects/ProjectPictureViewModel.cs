/*
 * Backs a page that shows one project picture and lets the user edit its name and description,
 * share it, or delete it from the project. ConfigureView must run first, because every command
 * reads Picture and ProjectId. Saving sends the edited picture through the picture service and
 * broadcasts "project_picture_updated". Deleting asks for confirmation, removes the picture from
 * the project, broadcasts "project_picture_removed" and pops the page. The share, delete and save
 * actions all use IsBusy as a shared guard, so a second tap while one of them runs is ignored.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.Sharing;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Validation;
using TortaTra.Mobile.PRO.Validation.Rules;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using AppResources = TortaTra.Mobile.PRO.Resources.Resources;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    /// <summary>
    /// ConfigureView is how the navigation parameter reaches this view model.
    /// </summary>
    public class ProjectPictureViewModel : ViewModelBase, IParameterizedViewModel<ProjectPictureParameter>
    {
        private readonly IShareService _shareService;
        private readonly IWebOperationsService _webOperationsService;
        private readonly IProjectService _projectService;
        private readonly IPictureService _pictureService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IAlertService _alertService;
        private readonly IMessagingService _messagingService;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// The picture being shown; a successful save writes the edited name and description into
        /// this same object and broadcasts it.
        /// </summary>
        private Picture _picture;
        private int _projectId;
        private string _pictureNameUrl;

        /// <summary>
        /// The editable copies of the name and description; they only reach Picture when
        /// SaveEditAsync passes validation.
        /// </summary>
        private ValidatableObject<string> _pictureName = new ValidatableObject<string>();
        private ValidatableObject<string> _pictureDescription = new ValidatableObject<string>();

        private bool _inEditMode;
        /// <summary>
        /// Comes from the navigation parameter and tells the view whether edit, share and delete
        /// are offered.
        /// </summary>
        private bool _allowActions;

        public override string PageTitle => string.Empty;

        public int ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }

        public bool InEditMode
        {
            get => _inEditMode;
            set => SetProperty(ref _inEditMode, value);
        }

        public bool AllowActions
        {
            get => _allowActions;
            set => SetProperty(ref _allowActions, value);
        }
        
        public ValidatableObject<string> PictureName
        {
            get => _pictureName;
            set => SetProperty(ref _pictureName, value);
        }
        
        public ValidatableObject<string> PictureDescription
        {
            get => _pictureDescription;
            set => SetProperty(ref _pictureDescription, value);
        }
        
        public Picture Picture
        {
            get => _picture;
            set => SetProperty(ref _picture, value);
        }
        
        public string PictureNameUrl
        {
            get => _pictureNameUrl;
            set => SetProperty(ref _pictureNameUrl, value);
        }

        /// <summary>
        /// Each read of a command property builds a new command instance.
        /// </summary>
        public ICommand EditPictureCommand
        {
            get { return new Command(EditPicture); }
        }

        public ICommand SharePictureCommand
        {
            get { return new AsyncCommand(SharePictureAsync); }
        }

        public ICommand DeletePictureCommand
        {
            get { return new AsyncCommand(DeletePictureAsync); }
        }
        
        public ICommand CancelEditCommand
        {
            get { return new Command(CancelEdit); }
        }
        
        public ICommand SaveEditCommand
        {
            get { return new AsyncCommand(SaveEditAsync); }
        }

        public ProjectPictureViewModel(IShareService shareService,
            IWebOperationsService webOperationsService, 
            IProjectService projectService, 
            IPictureService pictureService, 
            IAppSettingsService appSettingsService, 
            IAlertService alertService, 
            IMessagingService messagingService, 
            INavigationService navigationService)
        {
            _shareService = shareService;
            _webOperationsService = webOperationsService;
            _projectService = projectService;
            _pictureService = pictureService;
            _appSettingsService = appSettingsService;
            _alertService = alertService;
            _messagingService = messagingService;
            _navigationService = navigationService;
            // The rules must be attached here, before any Validate call in SaveEditAsync can run
            // against them.
            AddValidations();
        }

        #region Methods

        /// <summary>
        /// Requires a non-null Picture in the parameter, since its Name and Description are read
        /// directly. They are copied into the validatable fields, so typing in the editor leaves
        /// Picture unchanged until a save.
        /// </summary>
        public void ConfigureView(ProjectPictureParameter projectPictureParameter)
        {
            this.Picture = projectPictureParameter.Picture;
            this.PictureName.Value = projectPictureParameter.Picture.Name;
            this.PictureDescription.Value = projectPictureParameter.Picture.Description;
            this.ProjectId = projectPictureParameter.ProjectId;
            this.AllowActions = projectPictureParameter.AllowActions;
        }

        private void EditPicture()
        {
            this.InEditMode = true;
        }

        /// <summary>
        /// Hands the Picture object to the share service; the busy flag is cleared in finally even
        /// if sharing throws.
        /// </summary>
        private async Task SharePictureAsync()
        {
            // The missing-image check runs before the busy check, so it throws even while another
            // action is in progress.
            if (Picture == null || Picture.ImageUrl == null || String.IsNullOrEmpty(Picture.ImageUrl.AbsoluteUri))
            {
                throw new ArgumentNullException(nameof(Picture));
            }

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                await _shareService.ShareImageAsync(Picture);
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        /// <summary>
        /// Deletes only after the user confirms; on failure the page stays open and an error alert
        /// is shown.
        /// </summary>
        private async Task DeletePictureAsync()
        {
            if (IsBusy)
            {
                return;
            }

            // The confirmation dialog is shown before IsBusy is set, so no busy indicator appears
            // while the user decides.
            bool res = await App.DisplayConfirmationAlertAsync(AppResources.Delete, AppResources.ConfirmImageDeletion,
                AppResources.OK, AppResources.Cancel);
            if (res)
            {
                IsBusy = true;
                try
                {
                    string accessToken = _appSettingsService.GetAccessToken();

                    // The service reports the outcome as a bool rather than an exception, so both
                    // branches below are needed.
                    bool success = await _projectService.RemovePictureFromProjectAsync(Picture.Id, ProjectId, accessToken);
                    if (success)
                    {
                        _alertService.DisplayLongAlert(AppResources.PictureRemovedSuccessfully);
                        ProjectPictureRemovedParameter parameter = new ProjectPictureRemovedParameter()
                            {PictureId = this.Picture.Id};

                        // The pictures list subscribes to this key and drops the matching id, so
                        // the message must go out before the page is popped.
                        _messagingService.Send<ViewModelBase, ProjectPictureRemovedParameter>(this, "project_picture_removed",
                            parameter);

                        await _navigationService.PopAsync();
                    }
                    else
                        await App.DisplayAlertAsync(AppResources.ErrorOccurred, AppResources.ErrorOccuredWhileDeletingPicturePleaseTryAgain, AppResources.Cancel);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }
        
        /// <summary>
        /// Only leaves edit mode; PictureName and PictureDescription keep whatever was typed.
        /// </summary>
        private void CancelEdit()
        {
            this.InEditMode = false;
        }

        /// <summary>
        /// Validates, copies the edited values onto Picture and sends that object to the picture
        /// service with the current user id and access token.
        /// </summary>
        private async Task SaveEditAsync()
        {
            if (IsBusy)
            {
                return;
            }

            // An empty name or description stops the save here, before IsBusy is set, and leaves
            // the validation messages for the view to show.
            if (!ValidateControls())
            {
                return;
            }

            // The values are copied onto Picture before the call because UpdatePictureAsync
            // receives the whole Picture object.
            this.Picture.Name = this.PictureName.Value;
            this.Picture.Description = this.PictureDescription.Value;

            IsBusy = true;
            try
            {
                string accessToken = _appSettingsService.GetAccessToken();
                Guid userUniqueId = _appSettingsService.GetCurrentUserUniqueId();

                bool success = await _pictureService.UpdatePictureAsync(userUniqueId, this.Picture,
                    accessToken);
                if (success)
                {
                    _alertService.DisplayLongAlert(AppResources.PictureUpdatedSuccessfully);

                    ProjectPictureUpdatedParameter parameter = new ProjectPictureUpdatedParameter()
                        {Picture = this.Picture};

                    // The pictures list listens for this key and refreshes the entry with the same
                    // id.
                    _messagingService.Send<ViewModelBase, ProjectPictureUpdatedParameter>(this, "project_picture_updated",
                        parameter);

                    // The Picture reference itself has not changed, so this explicit notification
                    // makes bindings reread its name and description.
                    OnPropertyChanged(nameof(this.Picture));
                    InEditMode = false;
                }
                else
                    await App.DisplayAlertAsync(AppResources.ErrorOccurred, AppResources.ErrorOccuredWhileUpdatingPicturePleaseTryAgain, AppResources.Cancel);
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        /// <summary>
        /// Uses &amp;= instead of &amp;&amp; so both fields are always validated; with both empty,
        /// both get their message and the result is false.
        /// </summary>
        private bool ValidateControls()
        {
            bool isValid = true;
            isValid &= PictureName.Validate();
            isValid &= PictureDescription.Validate();
            return isValid;
        }

        /// <summary>
        /// Both fields get one rule, not null or empty, and share the same required message.
        /// </summary>
        private void AddValidations()
        {
            PictureName.Validations.Add(
                new IsNotNullOrEmptyRule<string> {ValidationMessage = AppResources.RequiredWithStar});
            PictureDescription.Validations.Add(
                new IsNotNullOrEmptyRule<string> {ValidationMessage = AppResources.RequiredWithStar});
        }

        #endregion
    }
}
