using Xunit;

namespace TortaTra.Mobile.PRO.Tests.DependencyResolution
{
    /// <summary>
    /// Tests that use the phone stand-in (one static main thread), CrossSettings.FilePath or the
    /// static Mapper of Application.Services: they run one at a time, apart from all others.
    /// </summary>
    [CollectionDefinition("Phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }
}
