namespace TortaTra.Mobile.PRO.Core.Enums
{
    /// <summary>
    /// Error codes that the API returns in an error body.
    /// </summary>
    public enum ErrorCode
    {
        ThisSDSDoesNotExistsYouCanScanANew = 5042,
        ProjectWithThisIdAlreadyExist = 5043
    }
}
