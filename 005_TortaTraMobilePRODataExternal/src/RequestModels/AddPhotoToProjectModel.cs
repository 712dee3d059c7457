/*
 * Holds a contact ID, a photo name, description and extension, and a rotate flag.
 */
using System;

namespace TortaTra.Mobile.PRO.Data.External.RequestModels
{
    public class AddPhotoToProjectModel
    {
        public Guid ContactId { get; set; }

        public string PhotoName { get; set; }

        public string PhotoDescription { get; set; }

        public string PhotoExtension { get; set; }

        public bool Rotate { get; set; }
    }
}
