namespace TortaTra.Mobile.PRO.Application.Models.Scan
{
    /// <summary>
    /// Barcode formats, one for each format the scanner library reports. The scan validation
    /// writes EAN13 and EAN8 for Ean13 and Ean8.
    /// </summary>
    public enum BarcodeFormat
    {
        All_1D,
        Aztec,
        Codabar,
        Code128,
        Code39,
        Code93,
        DataMatrix,
        Ean13,
        EAN13 = Ean13,
        Ean8,
        EAN8 = Ean8,
        IMB,
        ITF,
        Maxicode,
        MSI,
        PDF_417,
        Plessey,
        QR_Code,
        RSS_14,
        RSS_Expanded,
        UPC_A,
        UPC_E,
        UPC_EAN_Extension
    }
}
