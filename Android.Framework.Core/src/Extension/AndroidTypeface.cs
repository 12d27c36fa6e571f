/*
 * Loads a font from an app resource id through AndroidX ResourcesCompat, as an extension on
 * Context.
 */
using android_graphics = Android.Graphics;
using x_content_res = AndroidX.Core.Content.Resources;
using Android.Content;

namespace Android.Framework.Core.Extension
{
    public static class AndroidTypeface
    {
        public static android_graphics.Typeface GetFont(this Context context, int resource_id)
        {
            return x_content_res.ResourcesCompat.GetFont(context, resource_id);
        }
    }
}
