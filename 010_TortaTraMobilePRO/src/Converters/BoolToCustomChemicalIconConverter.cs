using TortaTra.Mobile.PRO.Application.Models.UserInterface;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// Whether a product meets the chemical filters, as its icon: yes is a check, no the deviation
    /// icon, unknown (null) a question mark. Also usable inline as a markup extension.
    /// </summary>
    public class BoolToCustomChemicalIconConverter : BoolToIconConverter
    {
        protected override AppIcon FalseIcon => AppIcon.IcStateDeviation;
    }
}
