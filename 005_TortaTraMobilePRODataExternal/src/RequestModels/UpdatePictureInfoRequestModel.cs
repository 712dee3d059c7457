/*
 * Holds a contact ID with a picture name and description.
 */
using System;

namespace TortaTra.Mobile.PRO.Data.External.RequestModels
{
    public class UpdatePictureInfoRequestModel
    {
        public Guid ContactId {  get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
