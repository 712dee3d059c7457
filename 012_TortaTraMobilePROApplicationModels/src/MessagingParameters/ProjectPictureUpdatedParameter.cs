using TortaTra.Mobile.PRO.Business.Models;

namespace TortaTra.Mobile.PRO.Application.Models.MessagingParameters
{
    /// <summary>
    /// A project picture whose name or description was saved.
    /// </summary>
    public class ProjectPictureUpdatedParameter
    {
        public Picture Picture { get; set; }
    }
}
