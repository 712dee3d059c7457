/*
 * Maps a VisibilityCondition and a boolean to visibility: Always is visible, OnlyIfTrue follows
 * the value, OnlyIfFalse inverts it, and any other enum value gives false.
 */
using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.Extensions
{
    public static class VisibilityConditionExtensions
    {
        public static bool ToVisibleBasedOnProperty(this VisibilityCondition visibilityCondition, bool property)
        {
            bool visible = false;

            switch (visibilityCondition)
            {
                case VisibilityCondition.Always:
                    visible = true;
                    break;
                case VisibilityCondition.OnlyIfFalse:
                    visible = !property;
                    break;
                case VisibilityCondition.OnlyIfTrue:
                    visible = property;
                    break;
            }

            return visible;
        }
    }
}
