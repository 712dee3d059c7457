/*
 * Groups a username, a password and a token string as plain settable properties.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class AccountStoreUser
    {
        public string Username { get; set; }
        public string UserPassword { get; set; }
        public string TokenData { get; set; }
    }
}
