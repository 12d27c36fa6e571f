/*
 * Wraps a single Color in a ColorStateList that yields that color for every state.
 */
using Android.Content.Res;
using Android.Graphics;

namespace Android.Framework.Core.Extension
{
    public static class AndroidColor
    {
        public static ColorStateList ToColorStateList(this Color color)
        {
            return ColorStateList.ValueOf(color);
        }
    }
}
