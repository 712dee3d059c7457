/*
 * Two sort keys by declaration order: Id is 0 and Name is 1.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Enums
{
    public enum ProjectHierarchyOrderByEnum
    {
        Id,
        Name
    }
}
