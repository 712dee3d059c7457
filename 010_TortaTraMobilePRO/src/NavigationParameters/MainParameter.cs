/*
 * Holds which main tab, as a SelectedMainTab value, is selected.
 */
using TortaTra.Mobile.PRO.Enums;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class MainParameter
    {
        public SelectedMainTab SelectedTab { get; set; }
    }
}
