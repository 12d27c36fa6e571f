using Plugin.DeviceInfo.Abstractions;
using System;

namespace Android.Framework.Core.Attribute
{
    /// <summary>
    /// Maps a controller to the activity type to show, limited to the given device idioms.
    /// </summary>
    public class NavigationAttribute : System.Attribute
    {
        /// <summary>
        /// Type of <see cref="UIKit.UIActivity"/> ... etc
        /// </summary>
        public Type UIActivity { set; get; }

        /// <summary>
        /// Device idiom
        /// </summary>
        public Idiom[] Idiom { set; get; }
        /// <summary>
        /// An empty idioms array is kept as empty, not treated as null.
        /// </summary>
        public NavigationAttribute(Type activity, params Idiom[] idioms)
        {
            UIActivity = activity;
            Idiom = idioms;
        }
    }
}
