/*
 * Base activity that, when its view loads, applies the theme's orientation and background,
 * optionally adds a content view, and then calls InitLayout, InitConstraint and InitEvent in that
 * order for subclasses to override. The generic variants expose the app controller cast to a given
 * type, or build a content template whose view becomes the activity's ContentView, or both.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Framework.Core.Application;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.OS;
using Android.Views;
using Android.Widget;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Service;
using TELNORO.Style.Android.UIKit.ContentTemplate;
using System;

namespace TELNORO.Style.Android.UIKit
{ 
    public class UIBaseActivity : UIActivity
    {
        public virtual ExceptionHandler ViewEx => ApplicationController.ViewEx;

        public virtual ViewGroup ContentView => _View;

        public virtual Boolean ImplementContentView => false;

        private ViewGroup _View;

        public override void ViewLoaded()
        {
            this.RequestedOrientation = UITheme.Configuration.Orientation;
            _View = base.View as ViewGroup;
            _View?.SetBackgroundColor(UITheme.Color.Content.Background);

            if (ImplementContentView)
            {
                // Only runs when a subclass turns ImplementContentView on, so
                // OnCreateContentView's base throw is reached only if it is not also overridden.
                _View?.AddView(OnCreateContentView());
            }

            // The hooks run after the content view is added, so they can already use ContentView.
            this.InitLayout();
            this.InitConstraint();
            this.InitEvent();
        }

        protected virtual View OnCreateContentView()
        {
            throw new NotSupportedException();
        }

        protected virtual void InitLayout()
        {
        }

        protected virtual void InitConstraint()
        {
        }

        protected virtual void InitEvent()
        {
        }
    }

    public class UIBaseActivity<TAppController> : UIBaseActivity where TAppController : AppController
    {
        /// <summary>
        /// Null when the activity's controller is not a TAppController.
        /// </summary>
        public TAppController Controller => this.AppController as TAppController;
    }

    public class UIBaseActivity<TTemplate, TTarget> : UIBaseActivity where TTemplate : UIContentTemplate<TTarget> where TTarget : IUIContentTemplateTarget
    {
        public TTemplate ContentTemplate => _ContentTemplate;

        /// <summary>
        /// Reads the template created in OnCreateContentView, so it is null-dereferenced if used
        /// before ViewLoaded.
        /// </summary>
        public sealed override ViewGroup ContentView => _ContentTemplate.View;

        public override Boolean ImplementContentView => true;

        private TTemplate _ContentTemplate;

        protected override View OnCreateContentView()
        {
            // TTemplate must have a public constructor taking the activity and this instance;
            // otherwise Activator throws at load.
            _ContentTemplate = (TTemplate)Activator.CreateInstance(typeof(TTemplate), this.Activity, this);
            _ContentTemplate.View.SetMatchParent();
            return _ContentTemplate.View;
        }
    }

    public class UIBaseActivity<TAppController, TTemplate, TTarget> : UIBaseActivity<TTemplate, TTarget> where TAppController : AppController where TTemplate : UIContentTemplate<TTarget> where TTarget : IUIContentTemplateTarget
    {
        public TAppController Controller => this.AppController as TAppController;
    }
}
