using Android.App;
using Android.Content.Res;
using Android.Framework.Core.Exception;
using Android.Framework.Core.Extension;
using Android.Framework.Core.Application;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;

namespace Android.Framework.Core.UIKit
{
    /// <summary>
    /// Class <c>UINavigationActivity</c> represents a
    /// stack-based activity for navigating
    /// content.
    /// </summary>
    public class UINavigationActivity : UIContainerActivity
    {
        /// <summary>
        /// Custom navigation bar of the activity.
        /// This view is instantiated on the view creation.
        /// </summary>
        View _NavigationBarView;
        /// <summary>
        /// Custom navigation bar of the activity.
        /// This view is instantiated on the view creation.
        /// </summary>
        public View NavigationBarView => _NavigationBarView;


        /// <summary>
        /// The visible child activity of the container activity.
        /// </summary>
        public UIActivity VisibleActivity => AppControllers?.LastOrDefault()?.Activity as UIActivity;

        /// <summary>
        /// The view of the container activity.
        /// </summary>
        private protected RelativeLayout IContainerView => (RelativeLayout)ContainerView;


        /// <summary>
        /// This function is called for handling the content and
        /// family-data of the class.
        /// </summary>
        private protected override void InternalViewCreate(Bundle bundle) {
            // The controller list is built only once per controller. A cached list, such as one
            // supplied by the static InstantiateControllers, is kept, and a null result becomes an
            // empty stack.
            if (AppController != null && AppControllers == null) {
                AppControllers = InstantiateControllers()?.ToList() ?? new List<AppController>();
            }

            base.InternalViewCreate(bundle);
        }

        /// <summary>
        /// This function is called for handling the content and
        /// family-data of the class.
        /// </summary>
        private protected override void InternalViewLoaded() {
            base.InternalViewLoaded();
            // Every stacked controller gets its activity created, but only the top one is attached
            // below.
            AppControllers.ForEach(x => {
                CreateActivity(x);
            });

            if (AppControllers.Count == 0)
                return;


            // attach activity view
            UIActivity activity = VisibleActivity;
            
            // The top activity must have a view here; a null view would throw.
            View view = activity.View;
            view.SetMatchParent<RelativeLayout.LayoutParams>();

            IContainerView.RemoveAllViews();
            IContainerView.AddView(view);

            OnActivityChanged(null, activity);
        }

        /// <summary>
        /// This function is called to create the view
        /// </summary>
        protected override IUIView OnCreateView() {
            IUIView view = base.OnCreateView();

            if (view is not ViewGroup view_group)
                return view;

            // Index 0 puts the navigation bar before the container view added by the base class.
            view_group.AddView(_NavigationBarView = OnCreateNavigationBarView(), 0);
            return view;
        }

        /// <summary>
        /// This function is called to create the view
        /// </summary>
        public virtual View OnCreateNavigationBarView() {
            return new View(Activity);
        }

        /// <summary>
        /// This function is called to create the container view.
        /// </summary>
        private protected override View OnCreateContainerView() {
            RelativeLayout container_view = new RelativeLayout(Activity);
            container_view.SetMatchParent();
            container_view.Focusable = false;
            container_view.FocusableInTouchMode = false;
            // Clickable stops touches on empty container areas from passing through to views
            // behind it.
            container_view.Clickable = true;

            return container_view;
        }

        /// <summary>
        /// This function is called for instantiating the controllers after the view
        /// has been created.
        /// </summary>
        public virtual AppController[] InstantiateControllers() {
            return null;
        }

        /// <summary>
        /// This function is called when an activity is changed.
        /// </summary>
        public virtual void OnActivityChanged(UIActivity from, UIActivity to) {}

        /// <summary>
        /// This function is called to reset to the root activity.
        /// </summary>
        public virtual bool PopToRootActivity() {
            // The root is never popped, so a stack of one or zero controllers is left as it is.
            if (AppControllers.Count <= 1)
                return false;
            
            UIActivity old = VisibleActivity;
            old?.View?.ClearAnimation();

            // Controllers are removed from the top down so children close in the reverse of their
            // push order. ToList copies the selection first, because RemoveController changes the
            // list being read.
            AppControllers.Skip(1).Reverse().ToList().ForEach(x => {
                RemoveController(x);
            });
            
            SetActivityView(old, VisibleActivity);
            return true;
        }

        /// <summary>
        /// This function is called to pop to the given activity.
        /// </summary>
        /// <param name="activity">Activity</param>
        public virtual bool PopToActivity(UIActivity activity) {
            int index = AppControllers.IndexOf(activity?.AppController);
            // Fails when the activity is not in the stack or is already on top.
            if (index == -1 || index + 1 == AppControllers.Count)
                return false;

            UIActivity old = VisibleActivity;
            old?.View?.ClearAnimation();

            AppControllers.Skip(index + 1).Reverse().ToList().ForEach(x => {
                RemoveController(x);
            });

            SetActivityView(old, VisibleActivity);
            return true;
        }

        /// <summary>
        /// This function is called to pop the last activitiy.
        /// </summary>
        public virtual bool PopActivity() {
            if (AppControllers.Count <= 1)
                return false;

            UIActivity old = VisibleActivity;
            // VisibleActivity changes once the controller is removed, so the old activity is
            // captured first.
            if (RemoveController(old?.AppController)) {
                old?.View?.ClearAnimation();
                SetActivityView(old, VisibleActivity);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This function is called to push a new activity by the given controller.
        /// </summary>
        /// <param name="controller">Controller</param>
        public virtual bool PushActivity(AppController controller) {
            // A push needs an existing root; an empty stack refuses it.
            if (AppControllers.Count == 0)
                return false;

            UIActivity old = VisibleActivity;
            if (AddController(controller)) {
                old?.View?.ClearAnimation();
                // The previous top is paused and stopped but not destroyed, so it can be resumed
                // when the new screen is popped.
                PauseActivity(old?.AppController);
                SetActivityView(old, VisibleActivity);
                return true;
            }
            return false;
        }


        /// <summary>
        /// This function is called when the navigation activity is being started.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        protected override void OnStart() {
            // Each lifecycle event goes to the visible child only, and before the container
            // handles it.
            AndroidUtilities.InvokeMethod("OnStart", VisibleActivity);
            base.OnStart();
        }

        /// <summary>
        /// This function is called when the navigation activity resuming from paused.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        protected override void OnResume() {
            AndroidUtilities.InvokeMethod("OnResume", VisibleActivity);
            base.OnResume();
        }

        /// <summary>
        /// This function is called when the navigation activity is being paused.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        protected override void OnPause() {
            AndroidUtilities.InvokeMethod("OnPause", VisibleActivity);
            base.OnPause();
        }

        /// <summary>
        /// This function is called when the navigation activity is no longer visible.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        protected override void OnStop() {
            AndroidUtilities.InvokeMethod("OnStop", VisibleActivity);
            base.OnStop();
        }

        /// <summary>
        /// This function is called when the navigation activity is starting after
        /// it has been stopped.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        protected override void OnRestart() {
            AndroidUtilities.InvokeMethod("OnRestart", VisibleActivity);
            base.OnRestart();
        }

        /// <summary>
        /// This function is called when the navigation activity is no longer used.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        protected override void OnDestroy() {
            AndroidUtilities.InvokeMethod("OnDestroy", VisibleActivity);
            base.OnDestroy();
        }

        /// <summary>
        /// This function is called when the navigation activity is being reset
        /// after its child activity has been destroyed.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        protected override void OnReset() {
            // Reset and close go to every stacked child, not just the visible one.
            Activities?.ForEach(x => {
                AndroidUtilities.InvokeMethod("OnReset", x);
            });
            base.OnReset();
        }

        /// <summary>
        /// This function is called when the navigation activity is removed
        /// from the app navigation.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        protected override void OnClose() {
            Activities?.ForEach(x => {
                AndroidUtilities.InvokeMethod("OnClose", x);
            });
            base.OnClose();
        }

        /// <summary>
        /// This function is called when the back button pressed.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        public override bool ViewBackPressed() {
            // With no children, the press is passed on to the default handling.
            if (AppControllers.Count == 0)
                return true;

            // A true result means the child lets the back press go ahead.
            bool back_pressed = VisibleActivity.ViewBackPressed();

            if (back_pressed
                && AppControllers.Count > 1) {

                // With more than one screen the press pops the top child and is consumed. At the
                // root the child's answer is returned.
                PopActivity();
                return false;
            }

            return back_pressed;
        }

        /// <summary>
        /// This function is called for creating going to the activity from
        /// other if it is valid.
        /// </summary>
        private void SetActivityView(UIActivity from, UIActivity to) {
            // Replaces the container's content with the target view and animates it in.
            View view = to.View;
            view.SetMatchParent<RelativeLayout.LayoutParams>();

            IContainerView.RemoveAllViews();
            IContainerView.AddView(view);

            TranslateAnimation animation = CreateAnimation();
            animation.AnimationEnd += (e, h) => {
                // The target runs only if it is still on top when the slide ends, so a screen
                // pushed or popped during the animation is not resumed.
                if (VisibleActivity == to) {
                    RunActivity(to.AppController);
                }
            };
            
            view.StartAnimation(animation);
            // Called straight away, before the animation or the start and resume calls finish.
            OnActivityChanged(from, to);
        }


        /// <summary>
        /// This function is shortcut call of <c>InstantiateControllers[Controller, Activity]</c>
        /// <para>The <paramref name="controllers"/> will be cached</para>
        /// <para>&lt;TActivity&gt; : <see cref="UINavigationActivity"/></para>
        /// </summary>
        public static AppController InstantiateControllers<TActivity>(params AppController[] controllers) where TActivity : UINavigationActivity {
            return InstantiateControllers<AppController, TActivity>(((object[])null), controllers);
        }

        /// <summary>
        /// This function is used to instantiate a new controller and instantiate controllers in the cache.
        /// <para>The <paramref name="controllers"/> will be cached.</para>
        /// <para>&lt;TAppController&gt; : <see cref="AppController"/></para>
        /// <para>&lt;TActivity&gt; : <see cref="UINavigationActivity"/></para>
        /// </summary>
        public static TAppController InstantiateControllers<TAppController, TActivity>(object[] controller_params, params AppController[] controllers) 
            where TAppController : AppController 
            where TActivity : UINavigationActivity
        {
            Type t_activity = typeof(TActivity);
            // Checked at runtime even though the generic constraint already limits TActivity at
            // compile time.
            if (!t_activity.IsSubclassOf(typeof(UINavigationActivity))
                && t_activity != typeof(UINavigationActivity)) 
            {
                throw AppNavigationException.InvalidSubclass(t_activity, typeof(UINavigationActivity));
            }

            var controller = AppNavigation.InstantiateController<TAppController, TActivity>(controller_params ?? new object[] { });
            // A copy of the given controllers is cached under the same key InternalViewCreate
            // reads, so they become the initial stack in place of InstantiateControllers().
            controller.Cache[AppControllersKey] = controllers.ToList();
            return controller;
        }
    }

    /// <summary>
    /// Generic <c>UINavigationActivity</c> which contains a navigation app controller
    /// and controls the activities for navigating.
    /// </summary>
    /// <typeparam name="TAppController">App Controller that extends <see cref="AppController"/></typeparam>
    public class UINavigationActivity<TAppController> : UINavigationActivity, IUIActivity<TAppController>
        where TAppController : AppController
    {
        /// <summary>
        /// The app controller.
        /// </summary>
        public new TAppController Controller => AppController as TAppController;
    }
}
