/*
 * Typed wrapper over BindableObject.GetValue that casts the stored value to T; a mismatched T
 * makes the cast throw.
 */
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Extensions
{
    public static class BindableObjectExtensions
    {
        public static T GetValue<T>(this BindableObject bindableObject, BindableProperty property)
        {
            return (T)bindableObject.GetValue(property);
        }
    }
}
