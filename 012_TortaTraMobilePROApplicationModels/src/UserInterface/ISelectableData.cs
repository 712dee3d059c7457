using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.Application.Models.UserInterface
{
    /// <summary>
    /// A list row that can be selected, whatever item it wraps.
    /// </summary>
    public interface ISelectableData
    {
        CellStatus Status { get; set; }
    }
}
