/*
 * A reusable content view that shows one project picture and forwards taps to a bindable command.
 * The picture arrives either directly through Picture or by PictureId, which fetches it through
 * the project service with the stored access token and then assigns Picture. Every change of
 * Picture or UseThumbnail runs UpdateImageSource, which downloads the thumbnail or full-size bytes
 * and puts them into ImageElement. IsBusy is raised while the fetch by id runs.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Images
{
    /// <summary>
    /// Image detail view
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageView : ContentView
    {
        /// <summary>
        /// Resolved once in the constructor and used by UpdateImageAsync and the tap handling.
        /// </summary>
        private readonly INavigationService _navigationService;
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;

        /// <summary>
        /// Backing field for IsBusy, which is a plain notifying property rather than a bindable
        /// one.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// Any new Picture value starts a fresh download through PictureChanged.
        /// </summary>
        public static readonly BindableProperty PictureProperty = BindableProperty.Create(
            nameof(Picture),
            typeof(Picture),
            typeof(ImageView),
            defaultValue: default(Picture),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: PictureChanged);

        public static readonly BindableProperty ProjectIdProperty = BindableProperty.Create(
            nameof(ProjectId),
            typeof(int),
            typeof(ImageView),
            defaultValue: default(int),
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Nullable so that null means no lookup; PictureIdChanged ignores a null value.
        /// </summary>
        public static readonly BindableProperty PictureIdProperty = BindableProperty.Create(
            nameof(PictureId),
            typeof(int?),
            typeof(ImageView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: PictureIdChanged);

        /// <summary>
        /// Toggling this re-downloads the same Picture from its other URL.
        /// </summary>
        public static readonly BindableProperty UseThumbnailProperty = BindableProperty.Create(
            nameof(UseThumbnail),
            typeof(bool),
            typeof(ImageView),
            defaultValue: default(bool),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: UseThumbnailChanged);

        public static readonly BindableProperty PictureTappedCommandProperty = BindableProperty.Create(
            nameof(PictureTappedCommand),
            typeof(ICommand),
            typeof(ImageView),
            null,
            BindingMode.OneWay);

        public Picture Picture
        {
            get { return this.GetValue<Picture>(PictureProperty); }
            set { SetValue(PictureProperty, value); }
        }

        public int ProjectId
        {
            get { return this.GetValue<int>(ProjectIdProperty); }
            set { SetValue(ProjectIdProperty, value); }
        }

        public int? PictureId
        {
            get { return this.GetValue<int?>(PictureIdProperty); }
            set { SetValue(PictureIdProperty, value); }
        }

        public bool UseThumbnail
        {
            get { return this.GetValue<bool>(UseThumbnailProperty); }
            set { SetValue(UseThumbnailProperty, value); }
        }

        public ICommand PictureTappedCommand
        {
            get { return this.GetValue<ICommand>(PictureTappedCommandProperty); }
            set { SetValue(PictureTappedCommandProperty, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                // Raised on every set, even when the value has not changed.
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        public ICommand TappedInternalCommand
        {
            get
            {
                // A new Command is built on each read and runs OpenPicture.
                return new Command(OpenPicture);
            }
        }

        public ImageView()
        {
            InitializeComponent();
            // Only Content gets this view as its context. The view's own BindingContext still
            // comes from its parent, so bindings that a page sets on Picture or PictureId resolve
            // against the page's context.
            Content.BindingContext = this;
            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _projectService = DependencyResolver.Resolve<IProjectService>();
            _appSettingsService = DependencyResolver.Resolve<IAppSettingsService>();
        }

        private void OpenPicture()
        {
            // The same Picture is passed to CanExecute and Execute. Nothing happens when no
            // command is bound.
            if (PictureTappedCommand != null && PictureTappedCommand.CanExecute(Picture))
                PictureTappedCommand.Execute(Picture);
        }

        private static void PictureChanged(
            BindableObject bindable,
            object oldValue,
            object newValue)
        {
            var embededImage = bindable as ImageView;

            if (embededImage == null)
            {
                return;
            }

            embededImage.UpdateImageSource();
        }

        /// <summary>
        /// The callback must return void, so the awaited fetch runs as async void.
        /// </summary>
        private static async void PictureIdChanged(
            BindableObject bindable,
            object oldValue,
            object newValue)
        {
            var embededImage = bindable as ImageView;

            // The new id is read from the property rather than from newValue. Clearing the id to
            // null leaves the current Picture shown.
            if (embededImage == null || !embededImage.PictureId.HasValue)
            {
                return;
            }

            // Exceptions are caught here because no caller can observe an exception thrown from an
            // async void method.
            try
            {
                await embededImage.UpdateImageAsync(embededImage.PictureId.Value);
            }
            catch (Exception)
            {
                // A failed load leaves the current Picture in place.
            }
        }

        private static void UseThumbnailChanged(
            BindableObject bindable,
            object oldValue,
            object newValue)
        {
            var embededImage = bindable as ImageView;

            if (embededImage == null)
            {
                return;
            }

            embededImage.UpdateImageSource();
        }

        private async Task UpdateImageAsync(int pictureId)
        {
            // The finally block resets IsBusy even when the token lookup or the fetch throws.
            IsBusy = true;

            try
            {
                var accessToken = _appSettingsService.GetAccessToken();
                var picture = await _projectService.GetProjectPictureAsync(pictureId, accessToken);
                // This assignment fires PictureChanged, which chains into UpdateImageSource.
                Picture = picture;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Calls can overlap when Picture or UseThumbnail changes during a download. The check
        /// after the await decides which result is shown.
        /// </summary>
        private async void UpdateImageSource()
        {
            Uri imageUri = null;
            if (UseThumbnail)
            {
                imageUri = Picture?.ThumbnailUrl;
            }
            else
            {
                imageUri = Picture?.ImageUrl;
            }

            // A missing URL or a null Picture leaves the previous image on screen.
            if (imageUri != null)
            {
                byte[] imageData;
                try
                {
                    using (var client = new System.Net.WebClient())
                    {
                        imageData = await client.DownloadDataTaskAsync(imageUri);
                    }
                }
                catch (System.Net.WebException)
                {
                    // A network failure keeps the image already shown.
                    return;
                }

                // After the await, the URL is computed again from the current state. For example,
                // if picture A's download is still running when Picture becomes B, A's bytes no
                // longer match B's URL and are dropped, so a slow earlier download cannot replace
                // a newer image.
                if ((UseThumbnail ? Picture?.ThumbnailUrl : Picture?.ImageUrl) != imageUri)
                {
                    return;
                }
                // The factory returns a new stream over the same bytes each time it is called, so
                // the image can read them again.
                ImageElement.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageData));
            }
        }
    }
}
