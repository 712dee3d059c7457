/*
 * Holds a single flag, CheckUserConsents, which is true unless a caller sets it false.
 */
namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class HomeParameter
    {
        public bool CheckUserConsents { get; set; } = true;
    }
}
