// Stands in for FFImageLoading's cache type (the app imports namespace FFImageLoading), which is not
// served. The XAML only ever sets CacheType="Memory" on a CachedImage.
namespace FFImageLoading
{
    /// <summary>
    /// Where a CachedImage keeps the images it loaded.
    /// </summary>
    public enum CacheType
    {
        Memory
    }
}
