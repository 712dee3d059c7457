using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.Application.Models.UserInterface
{
    /// <summary>
    /// A document kind offered in a filter bar.
    /// </summary>
    public class DocumentTypeFilterModel : FilterModel
    {
        public DocumentType DocumentType { get; set; }
    }
}
