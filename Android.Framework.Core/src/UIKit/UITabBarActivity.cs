/*
 * Hosts several child controllers as tabs. All child activities are created up front, and only the
 * selected one's view sits in a container next to a tab bar view. The selected index lives in the
 * AppController's Cache, and the static InstantiateControllers helpers can preset both the child
 * list and the index there before the activity exists. InternalViewCreate fills in any missing
 * list or index, and InternalViewLoaded creates the children and shows the selected one.
 * SetSelectedIndex swaps views behind an animation. Lifecycle callbacks go only to the selected
 * child, while reset and close reach every child activity.
 */
using Android.Framework.Core.Application;
using Android.Framework.Core.Extension;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;

namespace Android.Framework.Core.UIKit
{
    public class UITabBarActivity : UIContainerActivity
    {
        private protected const string SelectedIndexKey = "SelectedIndex";

        private View _TabBarView;

        public View TabBarView { get { return _TabBarView; } }

        /// <summary>
        /// Null when the index is -1 or out of range, or when that child's Activity is not a
        /// UIActivity.
        /// </summary>
        public UIActivity SelectedActivity { get { return AppControllers?.ElementAtOrDefault(SelectedIndex)?.Activity as UIActivity; } }

        public int SelectedIndex
        {
            // -1 means no index is stored, including the case where there is no AppController.
            get
            {
                if (AppController?.Cache.ContainsKey(SelectedIndexKey) ?? false)
                {
                    return (int)AppController.Cache[SelectedIndexKey];
                }
                else
                {
                    return -1;
                }
            }
            private set
            {
                // The setter needs a non-null AppController.
                AppController.Cache[SelectedIndexKey] = value;
            }
        }

        private protected RelativeLayout IContainerView { get { return (RelativeLayout)ContainerView; } }

        private protected override void InternalViewCreate(Bundle bundle)
        {
            if (AppController != null)
            {
                if (AppControllers == null)
                {
                    // An existing list is kept, so InstantiateControllers is only consulted while
                    // the list is missing. A null result becomes an empty list.
                    AppControllers = InstantiateControllers()?.ToList() ?? new List<AppController>();
                }
            }

            // An index already in the Cache, such as one from the selected_index helper, wins over
            // InstantiateSelectedIndex. With no AppController this step is skipped.
            if (AppController?.Cache.ContainsKey(SelectedIndexKey) == false)
            {
                SelectedIndex = InstantiateSelectedIndex();
            }

            base.InternalViewCreate(bundle);
        }

        private protected override void InternalViewLoaded()
        {
            base.InternalViewLoaded();

            // すべての AppControllers を Activity 化
            AppControllers.ForEach(x =>
            {
                CreateActivity(x);
            });

            if (AppControllers.Count == 0)
            {
                SelectedIndex = -1;
            }
            else
            {
                // An out-of-range stored index, including -1, falls back to tab 0 and overwrites
                // the stored index. Example: index 5 with three tabs shows tab 0 and stores 0.
                var controller = AppControllers.ElementAtOrDefault(SelectedIndex) ?? AppControllers[SelectedIndex = 0];

                // Activity 表示
                var activity_view = ((UIActivity)controller.Activity).View;

                activity_view.SetMatchParent<RelativeLayout.LayoutParams>();

                // The container only ever holds the selected child's view.
                IContainerView.RemoveAllViews();

                IContainerView.AddView(activity_view);

                // from is null on the first display.
                OnActivityChanged(null, (UIActivity)controller.Activity);
            }
        }

        protected override IUIView OnCreateView()
        {
            var view = base.OnCreateView();

            if (view is ViewGroup viewGroup)
            {
                // The tab bar becomes the last child of the root group. If the root is not a
                // ViewGroup, no tab bar is made and TabBarView stays null.
                _TabBarView = OnCreateTabBarView();

                viewGroup.AddView(_TabBarView);
            }

            return view;
        }

        private protected override View OnCreateContainerView()
        {
            var container = new RelativeLayout(Activity);

            container.SetMatchParent<LinearLayout.LayoutParams>();
            // Weight 1 makes the container take the space the tab bar leaves inside a LinearLayout
            // parent.
            container.SetLinearWeight(1f);

            container.Focusable = false;
            container.FocusableInTouchMode = false;
            container.Clickable = true;

            return container;
        }

        /// <summary>
        /// The default tab bar is an empty placeholder view. Override this to supply a real one.
        /// </summary>
        public virtual View OnCreateTabBarView()
        {
            return new View(Activity);
        }

        /// <summary>
        /// Returning null yields an empty tab list.
        /// </summary>
        public virtual AppController[] InstantiateControllers()
        {
            return null;
        }

        public virtual int InstantiateSelectedIndex()
        {
            return 0;
        }

        public virtual void SetSelectedIndex(int index)
        {
            if (AppControllers.Count == 0)
            {
                return;
            }

            var controller = AppControllers.ElementAtOrDefault(index);
            var activity = SelectedActivity;

            // An out-of-range index, or reselecting the current tab, does nothing.
            if (controller == null || controller.Activity == activity)
            {
                return;
            }

            // The outgoing child is paused before its view is removed. The incoming child is only
            // run once the animation ends.
            PauseActivity(activity?.AppController);

            activity?.View?.ClearAnimation();

            SelectedIndex = index;

            var activity_view = ((UIActivity)controller.Activity).View;

            activity_view.SetMatchParent<RelativeLayout.LayoutParams>();

            IContainerView.RemoveAllViews();

            IContainerView.AddView(activity_view);

            var animation = CreateAnimation();

            animation.AnimationEnd += (sender, e) =>
            {
                // Skips the run when another tab was selected before this animation finished.
                if (SelectedActivity == controller.Activity)
                {
                    RunActivity(controller);
                }
            };

            activity_view.StartAnimation(animation);

            OnActivityChanged(activity, (UIActivity)controller.Activity);
        }

        public virtual void OnActivityChanged(UIActivity from, UIActivity to)
        {
        }

        protected override void OnStart()
        {
            // The selected child receives each lifecycle callback before the container's own base
            // call. Unselected tabs receive none of these calls.
            AndroidUtilities.InvokeMethod("OnStart", SelectedActivity);

            base.OnStart();
        }

        protected override void OnResume()
        {
            AndroidUtilities.InvokeMethod("OnResume", SelectedActivity);

            base.OnResume();
        }

        protected override void OnPause()
        {
            AndroidUtilities.InvokeMethod("OnPause", SelectedActivity);

            base.OnPause();
        }

        protected override void OnStop()
        {
            AndroidUtilities.InvokeMethod("OnStop", SelectedActivity);

            base.OnStop();
        }

        protected override void OnRestart()
        {
            AndroidUtilities.InvokeMethod("OnRestart", SelectedActivity);

            base.OnRestart();
        }

        protected override void OnDestroy()
        {
            AndroidUtilities.InvokeMethod("OnDestroy", SelectedActivity);

            base.OnDestroy();
        }

        protected override void OnReset()
        {
            // Unlike the lifecycle calls, reset and close reach every child activity.
            Activities?.ForEach(x =>
            {
                AndroidUtilities.InvokeMethod("OnReset", x);
            });

            base.OnReset();
        }

        protected override void OnClose()
        {
            Activities?.ForEach(x =>
            {
                AndroidUtilities.InvokeMethod("OnClose", x);
            });

            base.OnClose();
        }

        public override bool ViewBackPressed()
        {
            // Returns true when the selected child handles back, or when there is no selected
            // child.
            if (SelectedActivity?.ViewBackPressed() ?? true)
            {
                return true;
            }

            return false;
        }

        public static AppController InstantiateControllers<TActivity>(params AppController[] controllers) where TActivity : UITabBarActivity
        {
            return InstantiateControllers<AppController, TActivity>(null, controllers);
        }

        public static AppController InstantiateControllers<TActivity>(int selected_index, params AppController[] controllers) where TActivity : UITabBarActivity
        {
            return InstantiateControllers<AppController, TActivity>(null, selected_index, controllers);
        }

        /// <summary>
        /// Rejects activity types outside the UITabBarActivity hierarchy. It then stores the child
        /// controllers in the new controller's Cache under AppControllersKey. A null
        /// controller_params becomes an empty argument array.
        /// </summary>
        public static TAppController InstantiateControllers<TAppController, TActivity>(object[] controller_params, params AppController[] controllers) where TAppController : AppController where TActivity : UITabBarActivity
        {
            var activity_type = typeof(TActivity);
            var clazz = typeof(UITabBarActivity);

            if (!activity_type.IsSubclassOf(clazz) && (activity_type != clazz))
            {
                throw Exception.AppNavigationException.InvalidSubclass(activity_type, clazz);
            }

            var controller = AppNavigation.InstantiateController<TAppController, TActivity>(controller_params ?? new object[0]);

            controller.Cache[AppControllersKey] = controllers.ToList();

            return controller;
        }

        public static TAppController InstantiateControllers<TAppController, TActivity>(object[] controller_params, int selected_index, params AppController[] controllers) where TAppController : AppController where TActivity : UITabBarActivity
        {
            var controller = InstantiateControllers<TAppController, TActivity>(controller_params, controllers);

            // InternalViewCreate honours this preset index instead of calling
            // InstantiateSelectedIndex.
            controller.Cache[SelectedIndexKey] = selected_index;

            return controller;
        }
    }
}
