/*
 * Implements the Microsoft.Identity.Client IAccount interface with plain settable properties, so
 * instances can be built by assignment and passed where MSAL expects an IAccount.
 */
using Microsoft.Identity.Client;

namespace TortaTra.Mobile.PRO.Business.Models {
    
    public class UserAccount : IAccount {
        public string Username { get; set; }
        public string Environment { get; set; }
        public AccountId HomeAccountId { get; set; }
        public string Name { get; set; }
    }
}
