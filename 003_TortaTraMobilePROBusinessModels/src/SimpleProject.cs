namespace TortaTra.Mobile.PRO.Business.Models
{
    /// <summary>
    /// Business side of the project details the server sends; the mapping configuration maps it
    /// from its data counterpart, and no caller reads a member of it yet.
    /// </summary>
    public class SimpleProject
    {
    }
}
