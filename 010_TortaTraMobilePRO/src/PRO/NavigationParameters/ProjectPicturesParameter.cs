/*
 * Holds a picture set id; AllowActions is true unless the caller sets it.
 */
namespace PRO.NavigationParameters
{
    public class ProjectPicturesParameter
    {
        public int Id { get; set; }

        public bool AllowActions { get; set; } = true;
    }
}
