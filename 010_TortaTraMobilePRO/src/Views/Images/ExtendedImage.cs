/*
 * An image control for plain Xamarin.Forms Image that takes an AppIcon and resolves it through
 * IImagesService into the base Image's source. Setting Source fires a change callback, which
 * awaits the lookup and assigns the result through BaseSource only if the icon is still current.
 * Foreground and TintIcon are bindable values kept for bindings and styles and are not used by
 * this class. The service is resolved in the constructor, so the resolver must be ready before the
 * control is built.
 */
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.Images
{
    public class ExtendedImage : Image
    {
        #region Source

        /// <summary>
        /// The new keyword hides Image.SourceProperty, so bindings named Source carry an AppIcon
        /// and trigger ImageSourceChanged.
        /// </summary>
        public new static readonly BindableProperty SourceProperty =
            BindableProperty.Create(
                nameof(Source),
                typeof(AppIcon),
                typeof(ExtendedImage),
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
                typeof(ExtendedImage));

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
                typeof(ExtendedImage));

        public bool TintIcon
        {
            get => this.GetValue<bool>(TintIconProperty);
            set => SetValue(TintIconProperty, value);
        }
        
        #endregion

        #region Base Source

        /// <summary>
        /// This is the route to the hidden Image.Source, which is the property that actually holds
        /// the loaded image.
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

        public ExtendedImage()
        {
            _imagesService = DependencyResolver.Resolve<IImagesService>();
        }

        #endregion

        #region Public Methods

        public async Task UpdateImageSourceAsync()
        {
            // The icon is captured so that a slower, older lookup cannot overwrite a newer one.
            var icon = Source;
            var imageSource = await this._imagesService.GetImageSourceAsync(icon);
            // The static Equals also copes with null, so a lookup for a null icon still counts as
            // current while Source stays null.
            if (Equals(icon, Source))
            {
                BaseSource = imageSource;
            }
        }

        /// <summary>
        /// This callback is async void to fit the BindableProperty callback signature, and controls
        /// of other types are ignored.
        /// </summary>
        public static async void ImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is ExtendedImage imageControl))
            {
                return;
            }

            await imageControl.UpdateImageSourceAsync();
        }

        #endregion
    }
}
