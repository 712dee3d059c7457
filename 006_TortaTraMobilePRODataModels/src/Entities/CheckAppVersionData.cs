/*
 * Two flags that say whether an app update is forced or recommended.
 */
namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class CheckAppVersionData
    {
        public bool ForceUpdate { get; set; }
        public bool RecommendUpdate { get; set; }
    }
}
