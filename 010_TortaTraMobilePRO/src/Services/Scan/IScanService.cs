using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Models.Scan;

namespace TortaTra.Mobile.PRO.Services.Scan
{
    /// <summary>
    /// Scans a barcode with the phone's camera.
    /// </summary>
    public interface IScanService
    {
        Task<BarcodeScanResult> ScanAsync(bool useNativeScanning, bool assumeGS1);
    }
}
