/*
 * Lets a user take a photo through the camera service, stores it in a bound validatable image
 * value, and opens a selection page to view or delete it. The constructor resolves the camera,
 * navigation and messaging services, builds the two async commands, subscribes for delete replies
 * and binds the control's content to itself. Taking a picture runs the optional started and closed
 * commands around the camera call, then sets the value and validates it. Opening a picture hands
 * the selection page a per-instance message key, and a true reply on that key clears the value.
 * Setting ValidationInput or Label recomputes IsRequired.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Application.Interfaces.Camera;
using TortaTra.Mobile.PRO.Validation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.ViewModels.Images;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Validation.Rules;

namespace TortaTra.Mobile.PRO.Views.Validatable
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class ValidatableImagePicker : ContentView, IValidatableControl<Application.Models.UserInterface.ImageInfo>, IMessagingReceiver
    {
        private readonly ICameraService _cameraService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;
        private bool _isRequired;

        /// <summary>
        /// Setting the bound validatable object or the label reruns UpdateIfRequired, so IsRequired
        /// follows the current rule list.
        /// </summary>
        public static readonly BindableProperty ValidationInputProperty =
            BindableProperty.Create(
                "ValidationInput", typeof(ValidatableObject<Application.Models.UserInterface.ImageInfo>), typeof(ValidatableImagePicker), null, BindingMode.TwoWay, null,
                (bindable, oldValue, newValue) => (bindable as ValidatableImagePicker)?.UpdateIfRequired());

        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
            "Label", typeof(string), typeof(ValidatableImagePicker), null, BindingMode.TwoWay, null,
            (bindable, oldValue, newValue) => (bindable as ValidatableImagePicker)?.UpdateIfRequired());

        public static readonly BindableProperty PictureNameProperty =
            BindableProperty.Create(
                "PictureName", typeof(string), typeof(ValidatableImagePicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty CameraStartedCommandProperty =
            BindableProperty.Create(
                "CameraStartedCommand", typeof(ICommand), typeof(ValidatableImagePicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty CameraClosedCommandProperty =
            BindableProperty.Create(
                "CameraClosedCommand", typeof(ICommand), typeof(ValidatableImagePicker), null, BindingMode.TwoWay);

        /// <summary>
        /// A plain field-backed property that raises its own change notification, so bindings on
        /// the content see each update.
        /// </summary>
        public bool IsRequired
        {
            get { return _isRequired; }
            set
            {
                _isRequired = value;
                OnPropertyChanged(nameof(IsRequired));
            }
        }

        public ValidatableObject<Application.Models.UserInterface.ImageInfo> ValidationInput
        {
            get { return this.GetValue<ValidatableObject<Application.Models.UserInterface.ImageInfo>>(ValidationInputProperty); }
            set { SetValue(ValidationInputProperty, value); }
        }

        public string Label
        {
            get => this.GetValue<string>(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public string PictureName
        {
            get => this.GetValue<string>(PictureNameProperty);
            set => SetValue(PictureNameProperty, value);
        }

        public ICommand CameraStartedCommand
        {
            get => this.GetValue<ICommand>(CameraStartedCommandProperty);
            set => SetValue(CameraStartedCommandProperty, value);
        }

        public ICommand CameraClosedCommand
        {
            get => this.GetValue<ICommand>(CameraClosedCommandProperty);
            set => SetValue(CameraClosedCommandProperty, value);
        }

        /// <summary>
        /// Returns a new Command on every read, and running it validates the current value, passing
        /// true.
        /// </summary>
        public ICommand ValidationCommand => new Command(ValidateImage);

        public IAsyncCommand OpenPictureCommand { get; set; }

        public IAsyncCommand TakePictureCommand { get; set; }

        /// <summary>
        /// Built from ReceiverId, so each control instance listens on its own key. The constructor
        /// subscribes with it, so if ReceiverId changes after construction, the key no longer
        /// matches the subscription.
        /// </summary>
        private string _messageKey => "image_deleted_from_selection_" + ReceiverId.ToString();
        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        public ValidatableImagePicker()
        {
            InitializeComponent();
            _cameraService = DependencyResolver.Resolve<ICameraService>();
            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _messagingService = DependencyResolver.Resolve<IMessagingService>();
            TakePictureCommand = new AsyncCommand(TakePictureAsync);
            OpenPictureCommand = new AsyncCommand(OpenPictureAsync);
            SubscribeForMessages();
            // The content's bindings resolve against this control's properties, not the page's
            // view model.
            this.Content.BindingContext = this;
        }

        private void ValidateImage()
        {
            ValidationInput?.Validate(true);
        }

        private void UpdateIfRequired()
        {
            // Reset first, so a null object or a null rule list leaves the control not required.
            IsRequired = false;
            if (ValidationInput?.Validations == null)
            {
                return;
            }

            // The control is required only when one of the rules is an
            // ImageSourceOrFilePathNotNull; other rules do not count.
            IsRequired = ValidationInput.Validations.Any(v => v is ImageSourceOrFilePathNotNull);
        }

        private async Task TakePictureAsync()
        {
            if (_cameraService == null) return;

            // Both hook commands are optional, and each runs only when it is set and
            // CanExecute(null) returns true.
            if (CameraStartedCommand != null && CameraStartedCommand.CanExecute(null))
            {
                CameraStartedCommand.Execute(null);
            }


            var image = await _cameraService.TakePictureAsync(PictureName);

            // Runs whether or not an image came back, so a cancelled capture still pairs the
            // closed call with the started one.
            if (CameraClosedCommand != null && CameraClosedCommand.CanExecute(null))
            {
                CameraClosedCommand.Execute(null);
            }

            // A null result leaves the current value as it was and skips validation.
            if (image == null) return;

            // Copies only the source and path into a new ImageInfo, replacing any earlier picture
            // before validating.
            ValidationInput.Value = new Application.Models.UserInterface.ImageInfo
            {
                ImageSource = image.ImageSource,
                FilePath = image.FilePath
            };

            ValidateImage();
        }

        private async Task OpenPictureAsync()
        {
            // Takes the path and source from the current value, and the delete key lets the
            // selection page report back to this instance only.
            var parameter = new ImageSelectionParameter
            {
                DeleteOperationMessageKey = _messageKey,
                ImageName = PictureName,
                ImagePath = ValidationInput.Value.FilePath,
                ImageSource = ValidationInput.Value.ImageSource
            };

            await _navigationService.NavigateToAsync<ImageSelectionViewModel, ImageSelectionParameter>(parameter, false);
        }

        public void SubscribeForMessages()
        {
            // Registers this instance as receiver on its own key, and DeleteSelectedImage handles
            // the reply.
            _messagingService.Subscribe<ImageSelectionViewModel, bool>(this, _messageKey, DeleteSelectedImage);
        }

        private void DeleteSelectedImage(ImageSelectionViewModel imageSelectionViewModel, bool deleted)
        {
            // Only a true flag clears the value. Clearing sets it to null and does not rerun
            // validation here.
            if (deleted)
            {
                ValidationInput.Value = null;
            }
        }
    }
}
