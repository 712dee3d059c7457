/*
 * Account snapshot with username, environment, name and a HomeAccountIdData that holds the home
 * account id parts.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class UserAccountData
    {
        public string Username { get; set; }

        public string Environment { get; set; }

        public HomeAccountIdData HomeAccountId { get; set; }

        public string Name { get; set; }
    }
}
