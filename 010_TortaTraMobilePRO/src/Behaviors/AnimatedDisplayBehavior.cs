/*
 * A behavior for any view that adds nothing beyond the base Behavior.
 */
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Behaviors
{
    public class AnimatedDisplayBehavior : Behavior<View>
    {
        public AnimatedDisplayBehavior() : base()
        {
            
        }
    }
}
