// Stands in for FFImageLoading.Forms' CachedImage, which is not served. ExtendedCachedImage derives
// from it, sets its inherited ImageSource through base.Source, and its XAML sets CacheType="Memory"
// and DownsampleToViewSize="True". Here it is a plain Xamarin.Forms Image that keeps those values.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An image view whose loaded images may be cached and downsampled to the view's size.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty CacheTypeProperty =
            BindableProperty.Create(nameof(CacheType), typeof(CacheType), typeof(CachedImage), CacheType.Memory);

        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public CacheType CacheType
        {
            get => (CacheType)GetValue(CacheTypeProperty);
            set => SetValue(CacheTypeProperty, value);
        }

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }
    }
}
