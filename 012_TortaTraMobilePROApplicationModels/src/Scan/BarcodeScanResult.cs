namespace TortaTra.Mobile.PRO.Application.Models.Scan
{
    /// <summary>
    /// A code read by the scanner: its text and its format.
    /// </summary>
    public class BarcodeScanResult
    {
        public string BarcodeText { get; set; }

        public BarcodeFormat BarcodeFormat { get; set; }
    }
}
