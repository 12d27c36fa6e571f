/*
 * Tab bar activity that exposes its AppController cast to TAppController, or null when the type
 * doesn't match.
 */
using Android.Framework.Core.Application;

namespace Android.Framework.Core.UIKit
{
    public class UITabBarActivity<TAppController> : UITabBarActivity, IUIActivity<TAppController> where TAppController : AppController
    {
        public TAppController Controller { get { return AppController as TAppController; } }
    }
}
