/*
 * Runs ScanService with Recorder fakes for navigation, permissions and the device service. The
 * scanner page it opens as a modal stands in as the camera. The test starts the scan without
 * awaiting it, finds the opened page in the navigation calls, presents a code to it, then awaits
 * the result and checks that the modal was closed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Application.Interfaces.Permissions;
using TortaTra.Mobile.PRO.Application.Models.Scan;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Platform;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Services.Scan;
using TortaTra.Mobile.PRO.Tests.StartAndAccount;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace TortaTra.Mobile.PRO.Tests.Products
{
    /// <summary>
    /// ScanService with the scanner page as the camera: the test puts the code in view.
    /// </summary>
    [Collection("Phone")]
    public class ScannerTests
    {
        private readonly INavigationService _navigation;
        private readonly Recorder<INavigationService> _navigated;

        /// <summary>
        /// The phone and the app's registrations: the scanner's overlay draws the app's icons.
        /// </summary>
        public ScannerTests()
        {
            // The platform and the app's registrations must exist before a scanner page can be
            // built.
            PhonePlatform.Init();
            DependencyResolver.RegisterComponents();
            _navigation = Recorder<INavigationService>.Create(out _navigated);
        }

        private ScanService NewScanService(bool cameraAllowed)
        {
            // The permission fake gives the same answer to every call: whether the camera is
            // allowed.
            var permissions = Recorder<IPermissionService>.Create(out _, (name, args) => cameraAllowed);
            // The device fake runs the action it is given at once and returns null, so work
            // ScanService hands to it happens synchronously within the test.
            var device = Recorder<IDeviceService>.Create(out _, (name, args) => { ((Action)args[0])(); return null; });
            return new ScanService(_navigation, permissions, device);
        }

        [Theory]
        [InlineData(ZXing.BarcodeFormat.EAN_13, BarcodeFormat.Ean13)]
        [InlineData(ZXing.BarcodeFormat.UPC_A, BarcodeFormat.UPC_A)]
        [InlineData(ZXing.BarcodeFormat.QR_CODE, BarcodeFormat.QR_Code)]
        [InlineData(ZXing.BarcodeFormat.RSS_EXPANDED, BarcodeFormat.RSS_Expanded)]
        public async Task The_scanner_reports_the_code_it_sees_in_the_apps_format(ZXing.BarcodeFormat seen, BarcodeFormat reported)
        {
            // Not awaited yet: the scan only finishes after a code is presented to the page it
            // opened.
            var scan = NewScanService(true).ScanAsync(true, true);
            var page = (ZXingScannerPage)_navigated.Calls.Single(c => c.Name == nameof(INavigationService.OpenModalAsync)).Args[0];
            ((IPageController)page).SendAppearing();

            // Presents the code to the scanner with the ZXing format chosen by the theory row.
            ZXingScannerPage.Present("7041234567894", seen);
            var result = await scan;
            ((IPageController)page).SendDisappearing();

            // The ZXing format comes back as the app's own enum, for example EAN_13 as Ean13.
            Assert.Equal(("7041234567894", reported), (result.BarcodeText, result.BarcodeFormat));
            // The last navigation closes the scanner modal.
            Assert.Equal(nameof(INavigationService.PopModalAsync), _navigated.Calls.Last().Name);
        }

        [Fact]
        public async Task Without_the_camera_permission_no_scanner_opens()
        {
            // When permission is refused, the scan returns null before any page is opened.
            Assert.Null(await NewScanService(false).ScanAsync(true, true));
            Assert.Empty(_navigated.Calls);
        }
    }
}
