/*
 * Adds a success flag to the Status and ErrorCode from AuthenticationBaseResult.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Response
{
    public class ActionResult : AuthenticationBaseResult
    {
        public bool IsSuccessful { get; set; }
    }
}
