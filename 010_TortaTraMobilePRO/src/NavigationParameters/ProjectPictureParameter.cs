/*
 * Pairs a Picture with its non-nullable project id; AllowActions defaults to true.
 */
using TortaTra.Mobile.PRO.Business.Models;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProjectPictureParameter
    {
        public Picture Picture { get; set; }
        public int ProjectId { get; set; }
        public bool AllowActions { get; set; } = true;
    }
}
