// Stand-in for the phone's platform (the Android/iOS head): an alert, action sheet or notice it showed.
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// An alert, action sheet or notice the phone showed, and the button the user pressed on it.
    /// </summary>
    public sealed class PhoneAlert
    {
        public bool IsActionSheet { get; internal set; }

        /// <summary>
        /// A toast or snackbar: a message without a title, its one button a snackbar's action.
        /// </summary>
        public bool IsNotice { get; internal set; }

        public string Title { get; internal set; }

        public string Message { get; internal set; }

        /// <summary>
        /// The buttons as shown: accept then cancel for an alert; destruction, the choices, then
        /// cancel for an action sheet (the ones given).
        /// </summary>
        public IReadOnlyList<string> Buttons { get; internal set; }

        public string Pressed { get; internal set; }

        public override string ToString() =>
            $"{(IsActionSheet ? "action sheet" : IsNotice ? "notice" : "alert")} '{Title}' '{Message}' [{string.Join("] [", Buttons)}] pressed '{Pressed}'";
    }
}
