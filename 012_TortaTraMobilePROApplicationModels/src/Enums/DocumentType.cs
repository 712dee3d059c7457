namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// Document kind a document list can be filtered by.
    /// </summary>
    public enum DocumentType
    {
        SDS,
        DeclarationOfPerformance,
        DoP = DeclarationOfPerformance,
        Other
    }
}
