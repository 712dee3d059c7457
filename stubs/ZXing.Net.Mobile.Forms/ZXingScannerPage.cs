// Stands in for ZXing.Net.Mobile.Forms' ZXingScannerPage, which is not served. ScanService opens it
// modally with options and an overlay, listens to OnScanResult (a ZXing.Result with Text and
// BarcodeFormat) and Disappearing, and the overlay's torch button calls ToggleTorch. The page is
// the camera: the host hands it what the camera sees with Present(text, format), and the page
// that is showing reports it through OnScanResult.
using System;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// A page showing the camera preview, under an optional overlay, that reports the codes it reads.
    /// </summary>
    public class ZXingScannerPage : ContentPage
    {
        private static readonly object _lock = new object();
        private static ZXingScannerPage _showingPage;
        private static Result _codeInView;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null, View customOverlay = null)
        {
            Options = options ?? new MobileBarcodeScanningOptions();
            Content = Options.UseNativeScanning ? null : customOverlay;
        }

        /// <summary>
        /// Raised with each code the camera reads while the page is showing.
        /// </summary>
        public event Action<Result> OnScanResult;

        public MobileBarcodeScanningOptions Options { get; }

        public bool IsTorchOn { get; private set; }

        public void ToggleTorch() => IsTorchOn = !IsTorchOn;

        /// <summary>
        /// Puts a code in front of the camera. The scanner page that is showing reads it at once;
        /// with none showing, the code stays in view and the next scanner page to appear reads it.
        /// </summary>
        public static void Present(string text, BarcodeFormat format)
        {
            var result = new Result(text, null, null, format);
            ZXingScannerPage page;
            lock (_lock)
            {
                page = _showingPage;
                _codeInView = page == null ? result : null;
            }

            page?.OnScanResult?.Invoke(result);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Result result;
            lock (_lock)
            {
                _showingPage = this;
                result = _codeInView;
                _codeInView = null;
            }

            if (result != null)
                OnScanResult?.Invoke(result);
        }

        protected override void OnDisappearing()
        {
            lock (_lock)
            {
                if (_showingPage == this)
                    _showingPage = null;
            }

            base.OnDisappearing();
        }
    }
}
