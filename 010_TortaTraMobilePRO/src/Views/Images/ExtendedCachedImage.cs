/*
 * An image control that takes an AppIcon rather than an ImageSource and loads the matching image
 * through the caching CachedImage base. Each change to Source starts an asynchronous lookup in
 * IImagesService, and the result is written to the base control's own Source through BaseSource. A
 * result that arrives after Source has changed again is dropped, so the latest icon wins.
 * Foreground and TintIcon are only stored here and are read by nothing in this class. The service
 * comes from DependencyResolver in the constructor, so the resolver must be set up before the
 * control is created.
 */
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using FFImageLoading;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.Images
{
    public class ExtendedCachedImage : CachedImage
    {
        #region Source

        /// <summary>
        /// The new keyword hides CachedImage.SourceProperty, so a XAML binding to Source reaches
        /// this AppIcon property, and ImageSourceChanged runs on every change.
        /// </summary>
        public new static readonly BindableProperty SourceProperty =
            BindableProperty.Create(
                nameof(Source),
                typeof(AppIcon),
                typeof(ExtendedCachedImage),
                propertyChanged: ImageSourceChanged);

        public new AppIcon Source
        {
            get => this.GetValue<AppIcon>(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        #endregion

        #region Foreground

        public static readonly BindableProperty ForegroundProperty =
            BindableProperty.Create(
                nameof(Foreground),
                typeof(Color),
                typeof(ExtendedCachedImage));

        public Color Foreground
        {
            get => this.GetValue<Color>(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }
        
        #endregion

        #region TintIcon

        public static readonly BindableProperty TintIconProperty =
            BindableProperty.Create(
                nameof(TintIcon),
                typeof(bool),
                typeof(ExtendedCachedImage));

        public bool TintIcon
        {
            get => this.GetValue<bool>(TintIconProperty);
            set => SetValue(TintIconProperty, value);
        }
        
        #endregion

        #region Base Source

        /// <summary>
        /// This property gives access to the hidden base Source, so the resolved ImageSource can be
        /// assigned without going back through the AppIcon property.
        /// </summary>
        public new ImageSource BaseSource
        {
            get => base.Source;
            set => base.Source = value;
        }

        #endregion

        #region Private Members

        private readonly IImagesService _imagesService;

        #endregion

        #region Constructor

        public ExtendedCachedImage()
        {
            // The service is resolved once for each instance, and the static change callback
            // reaches it through the control.
            _imagesService = DependencyResolver.Resolve<IImagesService>();
        }

        #endregion

        #region Public Methods

        public async Task UpdateImageSourceAsync()
        {
            // The icon is read once before the await, so the later comparison can tell whether
            // Source moved on while the lookup was running.
            var source = Source;
            var imageSource = await this._imagesService.GetImageSourceAsync(source);
            // If Source changes from A to B before A's image is ready, A's result fails this check
            // and is discarded, and B's own callback sets the image.
            if (Equals(source, Source))
            {
                BaseSource = imageSource;
            }
        }

        /// <summary>
        /// The method is async void because property-changed callbacks return void, so setting
        /// Source does not wait for the image to load.
        /// </summary>
        public static async void ImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is ExtendedCachedImage imageControl))
            {
                return;
            }

            await imageControl.UpdateImageSourceAsync();
        }

        #endregion
    }
}
