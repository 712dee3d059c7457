// Stands in for ZXing.Net.Mobile's MobileBarcodeScanningOptions (namespace ZXing.Mobile), which is
// not served. ScanService sets AssumeGS1 and UseNativeScanning when it opens a scanner page.
namespace ZXing.Mobile
{
    /// <summary>
    /// How a scanner page reads codes.
    /// </summary>
    public class MobileBarcodeScanningOptions
    {
        /// <summary>
        /// Read codes as GS1 codes.
        /// </summary>
        public bool AssumeGS1 { get; set; }

        /// <summary>
        /// Show only the camera preview, without the overlay.
        /// </summary>
        public bool UseNativeScanning { get; set; }
    }
}
