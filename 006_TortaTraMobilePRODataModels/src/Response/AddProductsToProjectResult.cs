/*
 * Declares nothing of its own and carries only the inherited Status and ErrorCode.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Response
{
    public class AddProductsToProjectResult : AuthenticationBaseResult
    {
    }
}
