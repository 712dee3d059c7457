using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Application.Interfaces.Permissions;
using TortaTra.Mobile.PRO.Application.Models.Scan;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Views.BoxViews;
using TortaTra.Mobile.PRO.Views.Buttons;
using TortaTra.Mobile.PRO.Views.ToggleButtons;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
// ZXing has a BarcodeFormat too; the service answers in the app's own.
using BarcodeFormat = TortaTra.Mobile.PRO.Application.Models.Scan.BarcodeFormat;
// Xamarin.Forms has an ImageButton too; the close button is the app's own, with ClickCommand.
using ImageButton = TortaTra.Mobile.PRO.Views.Buttons.ImageButton;

namespace TortaTra.Mobile.PRO.Services.Scan
{
    /// <summary>
    /// Wraps ZXing.Net.Mobile scanning behind IScanService. One overlay is built per service
    /// instance and reused by every scan page it creates.
    /// </summary>
    public class ScanService : IScanService
    {
        /// <summary>
        /// Scanner page overlay in case of custom scanning (<see cref="UseNativeScanning"/>=false).
        /// </summary>
        private readonly Grid _overlay;
        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;
        private readonly IPermissionService _permissionService;

        // Code scan task.
        private static TaskCompletionSource<BarcodeScanResult> _taskCompletionSource;
        /// <summary>
        /// Kept in a field so the torch button in the shared overlay can reach the page that is
        /// currently showing.
        /// </summary>
        private ZXingScannerPage _scanPage;

        public ScanService(INavigationService navigationService, IPermissionService permissionService, IDeviceService deviceService)
        {
            _navigationService = navigationService;
            _permissionService = permissionService;           
            _deviceService = deviceService;
            _overlay = CreateDefaultScanOverlay();
        }

        /// <summary>
        /// Performs a barcode/QR code scan.
        /// </summary>
        /// <param name="useNativeScanning">When true, UI other then a camera preview is turned off.</param>
        /// <param name="assumeGS1">Interprets GS1 code scan result according to GS1 code format.</param>
        /// <returns>Result of barcode scan.</returns>
        public async Task<BarcodeScanResult> ScanAsync(bool useNativeScanning, bool assumeGS1)
        {
            // If the user refuses camera access, the method returns null, the same value as a
            // cancelled scan. Callers cannot tell the two cases apart.
            if (!await _permissionService.GetCameraAccessPermissionAsync())
                return null;

            return await ScanInternalAsync(useNativeScanning, assumeGS1);
        }

        
        /// <summary>
        /// Scans for barcodes/QR codes and returns the scanning result.
        /// 
        /// If <see cref="useNativeScanning"/> is set to true, ensure your app/project are set
        /// properly, for example, your Android app as required permissions to use the device camera.
        /// </summary>
        private Task<BarcodeScanResult> ScanInternalAsync(bool useNativeScanning, bool assumeGS1)
        {
            // Whenever a scan page returns, the `Task` will be ended.
            // If `UseNativeScanning` is false you will see a preview of the current device camera and on overlay. 
            _scanPage = new ZXingScannerPage(new MobileBarcodeScanningOptions
            {
                AssumeGS1 = assumeGS1,
                // If you want custom scanning results, set this to false
                UseNativeScanning = useNativeScanning,
            }, _overlay);

            // Disappearing also fires after a successful scan, because the page is popped.
            // TrySetResult then does nothing, since the result has already been set, so the
            // scanned value is not overwritten with null.
            _scanPage.Disappearing += (sender, e) =>
            {
                // The user has canceled scanning.
                _taskCompletionSource.TrySetResult(null);
            };

            // ZXing raises this event from a background thread. Completing the task and popping
            // the page are both marshalled to the UI thread.
            _scanPage.OnScanResult += (scanResult) =>
            {
                _deviceService.InvokeOnUIThread(async () =>
                {
                    if (scanResult == null)
                    {
                        _taskCompletionSource.TrySetResult(null);
                    }
                    else
                    {
                        var result = new BarcodeScanResult
                        {
                            BarcodeText = scanResult.Text,
                            BarcodeFormat = ConvertZXingBarcodeFormat(scanResult.BarcodeFormat)
                        };
                        // TrySetResult is used rather than SetResult because the scanner can
                        // report several results before the page closes. Only the first one
                        // counts, and any later calls are ignored.
                        _taskCompletionSource.TrySetResult(result);
                    }

                    await _navigationService.PopModalAsync();
                });
            };

            // This call is not awaited, and the completion source is created only after it. A
            // result or disappearance that arrived before that point would complete the previous
            // completion source, or throw if there is none yet.
            _navigationService.OpenModalAsync(_scanPage);

            _taskCompletionSource = new TaskCompletionSource<BarcodeScanResult>();

            // The task completes only when a code is read, the page is closed, or the page
            // otherwise disappears. It never completes with an exception.
            return _taskCompletionSource.Task;
        }


        /// <summary>
        /// Converts barcode format from ZXing.Net.Mobile library to one defined in project.
        /// </summary>
        /// <param name="barcodeFormat">The ZXing.Net.Mobile format.</param>
        /// <returns>Barcode format.</returns>
        private BarcodeFormat ConvertZXingBarcodeFormat(ZXing.BarcodeFormat barcodeFormat)
        {
            // Maps each ZXing format one-to-one onto the project enum. Any ZXing value not listed
            // here falls through to the throw.
            switch (barcodeFormat)
            {
                case ZXing.BarcodeFormat.All_1D:
                    return BarcodeFormat.All_1D;
                case ZXing.BarcodeFormat.AZTEC:
                    return BarcodeFormat.Aztec;
                case ZXing.BarcodeFormat.CODABAR:
                    return BarcodeFormat.Codabar;
                case ZXing.BarcodeFormat.CODE_128:
                    return BarcodeFormat.Code128;
                case ZXing.BarcodeFormat.CODE_39:
                    return BarcodeFormat.Code39;
                case ZXing.BarcodeFormat.CODE_93:
                    return BarcodeFormat.Code93;
                case ZXing.BarcodeFormat.DATA_MATRIX:
                    return BarcodeFormat.DataMatrix;
                case ZXing.BarcodeFormat.EAN_13:
                    return BarcodeFormat.Ean13;
                case ZXing.BarcodeFormat.EAN_8:
                    return BarcodeFormat.Ean8;
                case ZXing.BarcodeFormat.IMB:
                    return BarcodeFormat.IMB;
                case ZXing.BarcodeFormat.ITF:
                    return BarcodeFormat.ITF;
                case ZXing.BarcodeFormat.MAXICODE:
                    return BarcodeFormat.Maxicode;
                case ZXing.BarcodeFormat.MSI:
                    return BarcodeFormat.MSI;
                case ZXing.BarcodeFormat.PDF_417:
                    return BarcodeFormat.PDF_417;
                case ZXing.BarcodeFormat.PLESSEY:
                    return BarcodeFormat.Plessey;
                case ZXing.BarcodeFormat.QR_CODE:
                    return BarcodeFormat.QR_Code;
                case ZXing.BarcodeFormat.RSS_14:
                    return BarcodeFormat.RSS_14;
                case ZXing.BarcodeFormat.RSS_EXPANDED:
                    return BarcodeFormat.RSS_Expanded;
                case ZXing.BarcodeFormat.UPC_A:
                    return BarcodeFormat.UPC_A;
                case ZXing.BarcodeFormat.UPC_E:
                    return BarcodeFormat.UPC_E;
                case ZXing.BarcodeFormat.UPC_EAN_EXTENSION:
                    return BarcodeFormat.UPC_EAN_Extension;
            }

            // This exception is thrown inside the UI-thread callback that handles the scan result.
            // The pending scan task is then not completed by this path, so only the later
            // Disappearing event can resolve it, with null.
            throw new Exception($"Barcode format {barcodeFormat} was not recognized.");
        }

        private Grid CreateDefaultScanOverlay()
        {
            var overlay = new Grid
            {
                AutomationId = "zxingDefaultOverlay",
                IsVisible = true,
            };

            var instructions = new Label
            {
                Margin = new Thickness(30, 60, 30, 0d),
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Text = Resources.Resources.ScanCameraTopTitle
            };

            var rectangleScan = new ExtendedBoxView
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 250,
                HeightRequest = 250,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.White,
                BorderThickness = 1,
            };

            var torchButton = new ToggleButton
            {
                Margin = new Thickness(0, 0, 0, 60d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                ToggledIcon = Application.Models.UserInterface.AppIcon.Torch,
                UnToggledIcon = Application.Models.UserInterface.AppIcon.TorchOff,
                ToggleStatusChangedCommand = new Command(() =>
                {
                    // This relies on _scanPage having been set. The overlay is only shown on a
                    // page created in ScanInternalAsync, so that holds whenever the button can be
                    // tapped.
                    _scanPage.ToggleTorch();
                })
            };

            var closeButton = new ImageButton
            {
                Margin = new Thickness(10, 30),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Source = Application.Models.UserInterface.AppIcon.X,
                BackgroundColor = Color.Transparent,
                ClickCommand = new Command(() =>
                {
                    // Popping the modal raises Disappearing, which completes the pending scan with
                    // null and so signals a cancellation.
                    _navigationService.PopModalAsync();
                })
            };

            // On iOS the close button sits on the left; on other platforms it stays at the right.
            if (Device.RuntimePlatform == Device.iOS)
                closeButton.HorizontalOptions = LayoutOptions.Start;

            // Grid children without row or column settings all overlap in one cell. Adding the
            // buttons last keeps them above the label and the frame, so they receive taps.
            overlay.Children.Add(instructions);
            overlay.Children.Add(rectangleScan);
            overlay.Children.Add(torchButton);
            overlay.Children.Add(closeButton);

            return overlay;
        }
    }
}
