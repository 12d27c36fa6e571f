using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Framework.Core.Application;
using Android.Framework.Core.Exception;
using Android.Framework.Core.Extension;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.Animations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Framework.Core.UIKit
{
    /// <summary>
    /// Class <c>UIContainerActivity</c> represents an activity
    /// which has one or multiple activities.
    /// </summary>
    public abstract class UIContainerActivity : UIActivity
    {
        private protected const string AppControllersKey = "AppControllers";

        /// <summary>
        /// Activities of the container activity.
        /// </summary>
        public UIActivity[] Activities => AppControllers?.Select(x => (UIActivity)x.Activity).ToArray();

        /// <summary>
        /// The view of the container activity.
        /// </summary>
        View _ContainerView;
        /// <summary>
        /// The view of the container activity.
        /// </summary>
        protected View ContainerView => _ContainerView;


        /// <summary>
        /// The activity's controllers.
        /// </summary>
        private protected List<AppController> AppControllers 
        {
            // Returns null until a controller exists and the list has been cached under
            // AppControllersKey.
            get => (AppController?.Cache.ContainsKey(AppControllersKey) ?? false) 
                ? (List<AppController>)AppController.Cache[AppControllersKey]
                : null;
            // Setting this throws if AppController is null, because the assignment dereferences it
            // directly.
            set => AppController.Cache[AppControllersKey] = value;
        }

        /// <summary>
        /// This function is called to create the view
        /// </summary>
        protected override IUIView OnCreateView() {
            IUIView view = base.OnCreateView();

            // Only a ViewGroup can host the container view; any other root is returned unchanged
            // and ContainerView stays null.
            if (view is not ViewGroup view_group)
                return view;

            view_group.AddView(_ContainerView = OnCreateContainerView());
            return view;
        }

        /// <summary>
        /// This function is called to create the container view.
        /// </summary>
        private protected virtual View OnCreateContainerView() {
            return new View(Activity);
        }

        /// <summary>
        /// This function is called when the configuration has changed.
        /// <para>
        /// <inheritdoc/>
        /// </para>
        /// </summary>
        public override void ViewConfigurationChanged(Configuration configuration) {
            // Forwards the configuration change to each child activity, but only once the
            // controller list exists.
            UIActivity[] activities = Activities;
            if (activities == null) return;
            activities.ForEach(x => {
                x.ViewConfigurationChanged(configuration);
            });
        }

        /// <summary>
        /// This function is called to get the index of the activity.
        /// </summary>
        public virtual int GetActivityIndex(UIActivity activity) {
            // Returns -1 when the activity or its controller is not in the list.
            return AppControllers.IndexOf(activity?.AppController);
        }

        /// <summary>
        /// This function is called to add a controller.
        /// </summary>
        private protected virtual bool AddController(AppController controller) {
            // Null and duplicate controllers are rejected so that each controller owns only one
            // child activity in the list.
            if (controller == null || AppControllers.Contains(controller)) {
                return false;
            }

            // The activity is created before the controller is added, so a failed creation leaves
            // the list unchanged.
            CreateActivity(controller);
            AppControllers.Add(controller);
            return true;
        }

        /// <summary>
        /// This function is called to remove a controller.
        /// </summary>
        private protected virtual bool RemoveController(AppController controller) {
            if (controller == null || !AppControllers.Contains(controller)) {
                return false;
            }

            // A child whose view was never presented is removed without running its shutdown
            // callbacks.
            if (controller.IUIActivity?.IsViewPresented ?? false) {
                // The parent link is cleared before closing, so the child no longer refers back to
                // this container while it shuts down.
                AndroidUtilities.SetPropertyValue("ParentActivity", controller.Activity, null);
                CloseActivity(controller);
            }

            AppControllers.Remove(controller);
            return true;
        }

        /// <summary>
        /// This function is called when creates the activity from the controller.
        /// </summary>
        private protected virtual Activity CreateActivity(AppController controller) {
            Type activity_type = AppNavigation.RetrieveActivityFromController(controller);
            // Accepts UIActivity itself or any subclass; any other type throws.
            if (!activity_type.IsSubclassOf(typeof(UIActivity))
                && activity_type != typeof(UIActivity))
            {
                throw AppNavigationException.InvalidSubclass(activity_type, typeof(UIActivity));
            }

            // The instance is built by reflection rather than by the platform, so the lifecycle
            // methods are called by hand afterwards.
            Activity activity = (Activity)Activator.CreateInstance(activity_type);
            AndroidUtilities.SetPropertyValue("ParentActivity", activity, this);
            AndroidUtilities.SetPropertyValue("AppController", activity, controller);
            // Both parent and controller are set before OnCreate runs, so the child can use them
            // during creation.
            AndroidUtilities.InvokeMethod("OnCreate", activity, new object[1]);
            return activity;
        }

        /// <summary>
        /// This function is called to run the activity from the controller.
        /// </summary>
        private protected virtual void RunActivity(AppController controller) {
            // OnRestart is called only when the view was presented before, which mirrors the
            // platform order of restart, start, resume.
            if (controller.IUIActivity?.IsViewPresented ?? false) {
                AndroidUtilities.InvokeMethod("OnRestart", controller.Activity);
            }

            AndroidUtilities.InvokeMethod("OnStart", controller.Activity);
            AndroidUtilities.InvokeMethod("OnResume", controller.Activity);
        }

        /// <summary>
        /// This function is called to pause the activity from the controller.
        /// </summary>
        private protected virtual void PauseActivity(AppController controller) {
            AndroidUtilities.InvokeMethod("OnPause", controller.Activity);
            AndroidUtilities.InvokeMethod("OnStop", controller.Activity);
        }

        /// <summary>
        /// This function is called to destroy the activity from the controller.
        /// </summary>
        private protected virtual void DestroyActivity(AppController controller) {
            // Pause and stop always come before destroy, which mirrors the platform teardown
            // order.
            PauseActivity(controller);
            AndroidUtilities.InvokeMethod("OnDestroy", controller.Activity);
        }

        /// <summary>
        /// This function is called to close the activity from the controller.
        /// </summary>
        private protected virtual void CloseActivity(AppController controller) {
            DestroyActivity(controller);
            AndroidUtilities.InvokeMethod("OnClose", controller.Activity);
        }

        /// <summary>
        /// This function is called to create the animation.
        /// </summary>
        private protected virtual TranslateAnimation CreateAnimation() {
            // The slide starts at one tenth of the container width. Integer division runs first,
            // so a width of 1080 gives 1080/100 = 10, then 10 * 10 = 100 pixels, and a width under
            // 100 gives 0.
            TranslateAnimation animation = new TranslateAnimation(ContainerView.Width / 100 * 10, 0, 0, 0);
            animation.Duration = 200;
            // Keeps the view at its final position after the slide ends.
            animation.FillAfter = true;
            return animation;
        }
    }
}
