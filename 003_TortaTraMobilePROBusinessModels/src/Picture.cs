/*
 * Describes one picture: an id, a name, a description and Uri values for the thumbnail and the
 * full image.
 */
using System;

namespace TortaTra.Mobile.PRO.Business.Models
{
    public class Picture
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Uri ThumbnailUrl { get; set; }
        public Uri ImageUrl { get; set; }
        public string Description { get; set; }
    }
}
