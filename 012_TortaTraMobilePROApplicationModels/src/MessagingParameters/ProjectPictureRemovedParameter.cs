namespace TortaTra.Mobile.PRO.Application.Models.MessagingParameters
{
    /// <summary>
    /// The id of a project picture that was deleted.
    /// </summary>
    public class ProjectPictureRemovedParameter
    {
        public int PictureId { get; set; }
    }
}
