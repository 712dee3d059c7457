namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// Sort order chosen in a list. The filter service offers four orders; each list sorts by its
    /// own field and names the same four orders after it, so those names are aliases.
    /// </summary>
    public enum SortingOption
    {
        AtoZ = 0,
        NameAtoZ = AtoZ,
        DocumentNameAscending = AtoZ,
        ProductNameAscending = AtoZ,
        ProjectNameAscending = AtoZ,
        ProductDeliveryCompanyAscending = AtoZ,

        ZtoA = 1,
        NameZtoA = ZtoA,
        Descending = ZtoA,
        DocumentNameDescending = ZtoA,
        ProductNameDescending = ZtoA,
        ProjectNameDescending = ZtoA,
        ProductDeliveryCompanyDescending = ZtoA,

        /// <summary>
        /// Newest date first.
        /// </summary>
        DateNewest = 2,
        RevisionDateDescending = DateNewest,
        DivertionsDescending = DateNewest,

        /// <summary>
        /// Oldest date first.
        /// </summary>
        DateOldest = 3,
        RevisionDateAscending = DateOldest,
        DivertionsAscending = DateOldest
    }
}
