/*
 * Three string parts of a home account id, stored in UserAccountData.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class HomeAccountIdData
    {
        public string Identifier { get; set; }
        public string ObjectId { get; set; }
        public string TenantId { get; set; }
    }
}
