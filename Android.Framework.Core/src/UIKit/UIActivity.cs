using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Framework.Core.Application;
using Android.Framework.Core.Extension;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using IUIActivityOperator = Android.Framework.Core.Application.AppNavigation.IUIActivityOperator;

namespace Android.Framework.Core.UIKit
{
    /// <summary>
    /// Base of every screen. Each Android callback goes to <see cref="IUIActivityOperator"/>,
    /// which binds the <see cref="AppController"/> and calls the View* hooks of the activity and
    /// its controller. An activity made by a container (no application context) runs inside its
    /// <see cref="ParentActivity"/> and uses that parent's window.
    /// </summary>
    public class UIActivity : Activity, IUIActivity
    {
        /// <summary>
        /// Occurs on every touch the activity receives, before the views get it
        /// </summary>
        public event EventHandler<MotionEvent> OnDispatchTouchEvent;

        /// <summary>
        /// Gets unique identifier of the bound controller
        /// </summary>
        public String AppControllerId { get; }

        /// <summary>
        /// Gets the created date
        /// </summary>
        public DateTime Created { get; } = DateTime.Now;

        /// <summary>
        /// The bound controller
        /// </summary>
        public AppController AppController { get; }

        /// <summary>
        /// False for an activity made by a container instead of by Android
        /// </summary>
        public bool HasContext => IUIActivityOperator.HasContext(this);

        /// <summary>
        /// The activity that owns the window: this one, or the nearest parent with a context
        /// </summary>
        public Activity Activity => HasContext ? this : ParentActivity?.Activity;

        public IUIActivity IUIActivity => Activity as IUIActivity;

        public Activity PresentingActivity => IUIActivityOperator.PresentingActivity(this);

        public Activity PresentedActivity => IUIActivityOperator.PresentedActivity(this);

        /// <summary>
        /// True from the first start until the view is dismissed
        /// </summary>
        public bool IsViewPresented { get; }

        /// <summary>
        /// The container activity holding this one; null for an activity started by Android
        /// </summary>
        public UIActivity ParentActivity { get; }

        /// <summary>
        /// The navigation activity holding this one, if any
        /// </summary>
        public UINavigationActivity NavigationActivity => ParentActivity as UINavigationActivity;

        /// <summary>
        /// How the screen is presented; FullScreen by default
        /// </summary>
        public UIModalStyle ModalStyle { get; set; }

        /// <summary>
        /// When set, a modal screen is not closed by a touch outside it
        /// </summary>
        public bool PreventModalClose { get; set; }

        private View _View;

        /// <summary>
        /// The root view made by <see cref="OnCreateView"/>
        /// </summary>
        public View View => _View;

        /// <summary>
        /// This function is called to create the root view: a vertical linear layout filling its
        /// parent.
        /// </summary>
        protected virtual IUIView OnCreateView()
        {
            UILinearLayout view = new UILinearLayout(Activity);
            view.SetMatchParent();
            view.SetOrientationVertical();
            return view;
        }

        /// <summary>
        /// Creates the root view; only an activity with a context shows it as its content.
        /// </summary>
        private protected virtual void InternalViewCreate(Bundle bundle)
        {
            IUIView view = OnCreateView();
            view.OnViewSizeChanged += View_OnViewSizeChanged;
            _View = (View)view;

            if (HasContext)
                SetContentView(_View);
        }

        /// <summary>
        /// Called after the view and the controller have been created.
        /// </summary>
        private protected virtual void InternalViewLoaded() { }

        private void View_OnViewSizeChanged(View view, int width, int height, int old_width, int old_height)
        {
            ViewSizeChanged(width, height, old_width, old_height);
        }

        #region Activity

        protected override void OnCreate(Bundle saved_instance_state)
        {
            IUIActivityOperator.OnCreate(this, saved_instance_state, base.OnCreate);
            InternalViewCreate(saved_instance_state);
            IUIActivityOperator.OnCreateAfter(this, saved_instance_state);
            InternalViewLoaded();
        }

        protected override void OnStart() => IUIActivityOperator.OnStart(this, base.OnStart);

        protected override void OnResume() => IUIActivityOperator.OnResume(this, base.OnResume);

        protected override void OnPause() => IUIActivityOperator.OnPause(this, base.OnPause);

        protected override void OnStop() => IUIActivityOperator.OnStop(this, base.OnStop);

        protected override void OnRestart() => IUIActivityOperator.OnRestart(this, base.OnRestart);

        protected override void OnDestroy() => IUIActivityOperator.OnDestroy(this, base.OnDestroy);

        /// <summary>
        /// Called instead of the close when the activity is recreated for a configuration change.
        /// </summary>
        protected virtual void OnReset() => IUIActivityOperator.OnReset(this);

        /// <summary>
        /// Called when the activity is removed from the app navigation.
        /// </summary>
        protected virtual void OnClose() => IUIActivityOperator.OnClose(this);

        public override void OnConfigurationChanged(Configuration new_config) => IUIActivityOperator.OnConfigurationChanged(this, new_config, base.OnConfigurationChanged);

        /// <summary>
        /// An open <see cref="UIActivityDialog"/> takes the back press first: it is hidden when
        /// its ViewBackPressed returns true, and the activity does not see the press.
        /// </summary>
        public override void OnBackPressed()
        {
            UIActivityDialog dialog = (View as ViewGroup)?.Subviews().OfType<UIActivityDialog>().LastOrDefault();

            if (dialog != null)
            {
                if (dialog.ViewBackPressed())
                    dialog.Hide();
                return;
            }

            IUIActivityOperator.OnBackPressed(this, base.OnBackPressed);
        }

        public override void Finish() => IUIActivityOperator.Finish(this, base.Finish);

        public override void OnRequestPermissionsResult(int request_code, string[] permissions, [GeneratedEnum] Permission[] grant_results) =>
            IUIActivityOperator.OnRequestPermissionsResult(this, base.OnRequestPermissionsResult, request_code, permissions, grant_results);

        protected override void OnActivityResult(int request_code, [GeneratedEnum] Result result_code, Intent data) =>
            IUIActivityOperator.OnActivityResult(this, base.OnActivityResult, request_code, result_code, data);

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            OnDispatchTouchEvent?.Invoke(this, ev);
            return base.DispatchTouchEvent(ev);
        }

        #endregion

        #region View

        public virtual void ViewCreate(Bundle bundle) { }

        public virtual void ViewLoaded() { }

        public virtual void ViewPresented() { }

        public virtual void ViewStart() { }

        public virtual void ViewResume() { }

        public virtual void ViewPause() { }

        public virtual void ViewStop() { }

        public virtual void ViewRestart() { }

        public virtual void ViewDestroy() { }

        public virtual void ViewReset() { }

        public virtual void ViewDismissed() { }

        public virtual void ViewConfigurationChanged(Configuration configuration) { }

        /// <summary>
        /// Returns true to let the back press finish the activity.
        /// </summary>
        public virtual bool ViewBackPressed() => true;

        public virtual void ViewSizeChanged(int width, int height, int old_width, int old_height) { }

        #endregion

        #region Navigation

        public Task<Permission[]> RequestPermissionsAsync(params string[] permissions) => IUIActivityOperator.RequestPermissionsAsync(this, permissions);

        public Task<IntentResult> StartActivityForResultAsync(Intent intent) => IUIActivityOperator.StartActivityForResultAsync(this, intent);

        public TAppController InstantiateController<TAppController, TActivity>(params object[] args)
            where TAppController : AppController
            where TActivity : Activity
            => IUIActivityOperator.InstantiateController<TAppController, TActivity>(args);

        public AppController InstantiateController<TActivity>() where TActivity : Activity => IUIActivityOperator.InstantiateController<TActivity>();

        public AppController InstantiateController<TActivity>(AppController controller) where TActivity : Activity => IUIActivityOperator.InstantiateController<TActivity>(controller);

        public bool StartActivity<TAppController>(params object[] args) where TAppController : AppController => IUIActivityOperator.StartActivity<TAppController>(this, args);

        public bool StartActivity<TAppController>(Intent intent, params object[] args) where TAppController : AppController => IUIActivityOperator.StartActivity<TAppController>(this, intent, args);

        public bool StartActivity(AppController controller) => IUIActivityOperator.StartActivity(this, controller);

        public bool StartActivity(AppController controller, Intent intent) => IUIActivityOperator.StartActivity(this, controller, intent);

        public bool StartActivity<TAppController, TActivity>(params object[] args)
            where TAppController : AppController
            where TActivity : Activity
            => IUIActivityOperator.StartActivity<TAppController, TActivity>(this, args);

        public bool StartActivity<TActivity>() where TActivity : Activity => IUIActivityOperator.StartActivity<TActivity>(this);

        public bool StartActivity<TActivity>(AppController controller) where TActivity : Activity => IUIActivityOperator.StartActivity<TActivity>(this, controller);

        public bool StartActivity<TAppController, TActivity>(Intent intent, params object[] args)
            where TAppController : AppController
            where TActivity : Activity
            => IUIActivityOperator.StartActivity<TAppController, TActivity>(this, intent, args);

        public bool StartActivity<TActivity>(Intent intent) where TActivity : Activity => IUIActivityOperator.StartActivity<TActivity>(this, intent);

        public bool StartActivity<TActivity>(AppController controller, Intent intent) where TActivity : Activity => IUIActivityOperator.StartActivity<TActivity>(this, controller, intent);

        /// <summary>
        /// Completes once the controller's view has been dismissed.
        /// </summary>
        public Task FinishAsync() => IUIActivityOperator.FinishAsync(this);

        /// <summary>
        /// Pushes the controller's activity onto the navigation activity holding this one; without
        /// one, starts it as a new activity.
        /// </summary>
        public bool PushOrStartActivity(AppController controller)
        {
            if (NavigationActivity != null)
                return NavigationActivity.PushActivity(controller);

            return StartActivity(controller);
        }

        /// <summary>
        /// Pops the top activity of the navigation activity holding this one; at the root, or
        /// without one, finishes the activity.
        /// </summary>
        public void PopOrFinishActivity()
        {
            if (NavigationActivity?.PopActivity() != true)
                Finish();
        }

        /// <summary>
        /// Like <see cref="PopOrFinishActivity"/>; a finish completes once the view has been
        /// dismissed.
        /// </summary>
        public async Task PopOrFinishActivityAsync()
        {
            if (NavigationActivity?.PopActivity() != true)
                await FinishAsync();
        }

        #endregion

        #region IUISourceAdapter

        public virtual void NotifyDataSetChanged() { }

        public virtual void NotifyItemChanged(int position) { }

        public virtual void NotifyItemChanged(int position, Java.Lang.Object payload) { }

        public virtual void NotifyItemInserted(int position) { }

        public virtual void NotifyItemMoved(int from_position, int to_position) { }

        public virtual void NotifyItemRangeChanged(int position_start, int count) { }

        public virtual void NotifyItemRangeChanged(int position_start, int count, Java.Lang.Object payload) { }

        public virtual void NotifyItemRangeInserted(int position_start, int count) { }

        public virtual void NotifyItemRangeRemoved(int position_start, int count) { }

        public virtual void NotifyItemRemoved(int position) { }

        public virtual void NotifyDataSetChanged(object identifier) { }

        public virtual void NotifyItemChanged(object identifier, int position) { }

        public virtual void NotifyItemChanged(object identifier, int position, Java.Lang.Object payload) { }

        public virtual void NotifyItemInserted(object identifier, int position) { }

        public virtual void NotifyItemMoved(object identifier, int from_position, int to_position) { }

        public virtual void NotifyItemRangeChanged(object identifier, int position_start, int count) { }

        public virtual void NotifyItemRangeChanged(object identifier, int position_start, int count, Java.Lang.Object payload) { }

        public virtual void NotifyItemRangeInserted(object identifier, int position_start, int count) { }

        public virtual void NotifyItemRangeRemoved(object identifier, int position_start, int count) { }

        public virtual void NotifyItemRemoved(object identifier, int position) { }

        #endregion
    }
}
