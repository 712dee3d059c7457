namespace TortaTra.Mobile.PRO.Core.Enums
{
    /// <summary>
    /// Country of a user or a product; sent to the API as its integer value.
    /// </summary>
    public enum CountryIndex
    {
        Undefined = 0,
        Norway = 1,
        UnitedKingdom = 2
    }
}
