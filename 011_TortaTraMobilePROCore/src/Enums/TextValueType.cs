namespace TortaTra.Mobile.PRO.Core.Enums
{
    /// <summary>
    /// What a shown value is, and so what tapping it opens.
    /// </summary>
    public enum TextValueType
    {
        Default,
        Email,
        Location,
        Url,
        PhoneNumber,
        /// <summary>
        /// AccountInfoView names Location so.
        /// </summary>
        Address = Location,
        /// <summary>
        /// AccountInfoView names PhoneNumber so.
        /// </summary>
        Phone = PhoneNumber
    }
}
