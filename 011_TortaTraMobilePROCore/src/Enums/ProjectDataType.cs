namespace TortaTra.Mobile.PRO.Core.Enums
{
    /// <summary>
    /// Kind of a row in the project hierarchy; sent to the API as its integer value.
    /// </summary>
    public enum ProjectDataType
    {
        Info = 0,
        Project = 1,
        SubProject = 2,
        Parent = 3
    }
}
