/*
 * Adds a search bar between the navigation bar and the content area of the navigation screen
 * layout. The search bar is created before the base ViewLoaded runs, so InitNavigation overrides
 * can already use SearchBar. It is inserted only after the base has added the navigation view and
 * the content area. Generic variants repeat the typed controller and the template-built content
 * area of the navigation activity.
 */
using Android.Framework.Core.Extension;
using Android.Runtime;
using Android.Views;

namespace TELNORO.Style.Android.UIKit
{
    public class UIBaseSearchBarNavigationActivity : UIBaseNavigationActivity
    {
        private UISearchBar _SearchBar;
        public UISearchBar SearchBar => _SearchBar;
        public override void ViewLoaded()
        {
            _SearchBar = new UISearchBar(Activity);

            // This must run before the insert below: index 1 places the bar right after the
            // navigation view, which the base adds as the root's first child.
            base.ViewLoaded();

            (View as ViewGroup)?.AddView(_SearchBar, 1);
        }
    }

    public class UIBaseSearchBarNavigationActivity<TAppController> : UIBaseSearchBarNavigationActivity where TAppController : global::Android.Framework.Core.Application.AppController
    {
        public TAppController Controller => AppController as TAppController;
    }

    public class UIBaseSearchBarNavigationActivity<TTemplate, TTarget> : UIBaseSearchBarNavigationActivity where TTemplate : ContentTemplate.UIContentTemplate<TTarget> where TTarget : ContentTemplate.IUIContentTemplateTarget
    {
        private TTemplate _ContentTemplate;
        public TTemplate ContentTemplate => _ContentTemplate;
        public sealed override ViewGroup ContentView => _ContentTemplate.View;

        protected override View OnCreateContentView()
        {
            // Same rule as the navigation template variant: TTemplate needs a constructor taking
            // the activity and this screen.
            _ContentTemplate = System.Activator.CreateInstance(typeof(TTemplate), new object[] { Activity, this }) as TTemplate;
            _ContentTemplate.View.SetMatchParent();

            return _ContentTemplate.View;
        }
    }

    public class UIBaseSearchBarNavigationActivity<TAppController, TTemplate, TTarget> : UIBaseSearchBarNavigationActivity<TTemplate, TTarget> where TAppController : global::Android.Framework.Core.Application.AppController where TTemplate : ContentTemplate.UIContentTemplate<TTarget> where TTarget : ContentTemplate.IUIContentTemplateTarget
    {
        public TAppController Controller => AppController as TAppController;
    }
}
