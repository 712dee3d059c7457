using System;

namespace TortaTra.Mobile.PRO.Application.Models.Events
{
    /// <summary>
    /// Raised when a carousel settles on a page; NewValue is that page's position.
    /// </summary>
    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }
}
