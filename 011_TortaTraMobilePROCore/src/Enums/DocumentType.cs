namespace TortaTra.Mobile.PRO.Core.Enums
{
    /// <summary>
    /// The kind of file a document is, from its file extension; it decides how the document is
    /// opened.
    /// </summary>
    public enum DocumentType
    {
        Unknown,
        Word,
        Excel,
        Image,
        PDF,
        /// <summary>
        /// DocumentCell spells it Pdf.
        /// </summary>
        Pdf = PDF
    }
}
