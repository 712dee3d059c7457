using System.Linq;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Platform;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.DependencyResolution
{
    [Collection("Phone")]
    public class DependencyResolverTests
    {
        /// <summary>
        /// The platform services come from the phone's DependencyService (null when it lacks
        /// one) and the configuration from config.prod.json shipped beside the app.
        /// </summary>
        [Fact]
        public void With_the_phone_every_registered_interface_resolves()
        {
            PhonePlatform.Init();
            DependencyResolver.RegisterComponents();

            var interfaces = DependencyResolver.Instance.Registrations
                .Select(r => r.RegisteredType).Where(t => t.IsInterface).Distinct().ToList();

            Assert.All(interfaces, type => Assert.NotNull(DependencyResolver.Resolve(type)));
            Assert.Equal("http://127.0.0.1:5080", DependencyResolver.Resolve<IConfiguration>().Infrastructure.AppAndRegistrationApi.BaseUrl);
        }
    }
}
