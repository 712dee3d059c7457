namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// Return key shown by an entry's keyboard.
    /// </summary>
    public enum KeyboardReturnType
    {
        Done,
        Search
    }
}
