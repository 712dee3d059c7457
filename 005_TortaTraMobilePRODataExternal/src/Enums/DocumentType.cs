/*
 * Lists document kinds; All is zero, so it is the default.
 */
namespace TortaTra.Mobile.PRO.Data.External.Enums
{
    public enum DocumentType
    {
        All = 0,

        SDS = 1,
    }
}
