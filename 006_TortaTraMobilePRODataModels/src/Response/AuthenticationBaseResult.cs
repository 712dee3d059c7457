/*
 * Base for the response types, holding an AuthenticationRequestStatus and an integer error code.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Response
{
    public class AuthenticationBaseResult
    {
        public AuthenticationRequestStatus Status { get; set; }
        public int ErrorCode { get; set; }
    }
}
