/*
 * Adds the splash screen style reference to the app theme.
 */
using TELNORO.Style.Android;

namespace InspectionAndroid
{
    public class Source : UITheme
    {
        public const string Splash = "@style/ThemeSplash";
    }
}
