/*
 * Maps an AppController to the activity type that should display it, and routes the lifecycle of
 * IUIActivity activities to both the activity and its controller. PrepareNavigate checks that the
 * presenter may navigate and marks the presenter's intent. It then resolves the activity type,
 * writes the controller id into the new intent, parks the controller in a static list and starts
 * the activity. The new activity's OnCreate finds that controller by the id in its intent and
 * binds to it. OnDestroy cancels pending permission and result awaits for that controller id, then
 * either re-parks the controller for a configuration change or unlinks the presenter and raises
 * OnClose. The awaiting methods block on an endless delay until the matching callback stores a
 * result and cancels their token.
 */
using System;
using System.Threading;

using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.App;
using Android.Runtime;
using Result = Android.App.Result;

using Plugin.DeviceInfo;
using Android.Framework.Core.Attribute;
using Android.Framework.Core.Exception;
using Android.Framework.Core.UIKit;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Android.Framework.Core.Extension;

namespace Android.Framework.Core.Application
{
    /// <summary>
    /// Holds only static members, so every controller and activity in the process shares the
    /// lookups and the nested operator's caches.
    /// </summary>
    public class AppNavigation
    {
        /// <summary>
        /// Key under which a controller's cache records the activity type chosen by
        /// InstantiateController; when present it overrides the idiom lookup in
        /// RetrieveActivityFromController.
        /// </summary>
        private const string ActivityTypeCacheKey = "ActivityType";

        /// <summary>
        /// The cast back to TAppController cannot fail, because the overload it calls returns the
        /// same instance it was given.
        /// </summary>
        public static TAppController InstantiateController<TAppController, TActivity>(params object[] args)
           where TAppController : AppController
           where TActivity : Activity
        {
            // Creates the controller through its constructor matching args, so a missing or
            // ambiguous constructor throws here rather than at navigation time.
            return (TAppController)InstantiateController<TActivity>((AppController)Activator.CreateInstance(typeof(TAppController), args));
        }

        public static AppController InstantiateController<TActivity>()
           where TActivity : Activity
        {
            // A plain AppController is pinned, so RetrieveActivityFromController returns TActivity
            // without reading any NavigationAttribute.
            return InstantiateController<TActivity>(new AppController());
        }

        /// <summary>
        /// Pins the controller to TActivity by writing its type into the controller cache; a later
        /// call overwrites the earlier choice.
        /// </summary>
        public static AppController InstantiateController<TActivity>(AppController controller)
           where TActivity : Activity
        {
            controller.Cache[ActivityTypeCacheKey] = typeof(TActivity);
            return controller;
        }

        public static NavigationAttribute GetCurrentIdiomNavigationAttribute<TAppController>() where TAppController : AppController
        {
            // Returns null when no attribute matches the current idiom or when the activity of
            // every matching attribute is not an IUIActivity.
            return GetCurrentIdiomNavigationAttributes<TAppController>().FirstOrDefault();
        }

        public static NavigationAttribute GetCurrentIdiomNavigationAttribute(System.Type type)
        {
            // Throws through GetNavigationAttributes when the type does not derive from
            // AppController.
            return GetCurrentIdiomNavigationAttributes(type).FirstOrDefault();
        }

        /// <summary>
        /// Keeps only attributes whose activity is an IUIActivity and whose idiom list contains the
        /// current device idiom; declaration order decides which one FirstOrDefault picks.
        /// </summary>
        public static IEnumerable<NavigationAttribute> GetCurrentIdiomNavigationAttributes<TAppController>() where TAppController : AppController
        {
            // Example: an attribute listing Phone and Tablet is kept on a tablet, while one
            // listing only Phone is dropped; ToList evaluates the filter once, at the time of the
            // call.
            return GetNavigationAttributes<TAppController>()
               .Where(x => x.UIActivity.IsIUIActivity() && x.Idiom.Where(idiom => idiom == CrossDeviceInfo.Current.Idiom).Count() > 0)
               .ToList();
        }

        public static IEnumerable<NavigationAttribute> GetCurrentIdiomNavigationAttributes(System.Type type)
        {
            // Same filter as the generic overload, but reached through the type-checked
            // GetNavigationAttributes(Type).
            return GetNavigationAttributes(type)
               .Where(x => x.UIActivity.IsIUIActivity() && x.Idiom.Where(idiom => idiom == CrossDeviceInfo.Current.Idiom).Count() > 0)
               .ToList();
        }

        public static IEnumerable<NavigationAttribute> GetNavigationAttributes(AppController controller)
        {
            // Attribute.GetCustomAttributes returns an array typed as the requested attribute, so
            // the cast succeeds; attributes declared on base controller classes are included.
            return (NavigationAttribute[])System.Attribute.GetCustomAttributes(controller.GetType(), typeof(NavigationAttribute));
        }

        public static IEnumerable<NavigationAttribute> GetNavigationAttributes<TAppController>() where TAppController : AppController
        {
            return (NavigationAttribute[])System.Attribute.GetCustomAttributes(typeof(TAppController), typeof(NavigationAttribute));
        }

        /// <summary>
        /// Unlike the generic overloads, this one checks the type at runtime because a plain Type
        /// carries no AppController constraint.
        /// </summary>
        public static IEnumerable<NavigationAttribute> GetNavigationAttributes(System.Type type)
        {
            // Checked before reflection so that a wrong type gives a framework exception rather
            // than an empty result.
            if (!type.IsAppController())
                throw AppNavigationException.InvalidSubclass(type, typeof(AppController));

            return (NavigationAttribute[])System.Attribute.GetCustomAttributes(type, typeof(NavigationAttribute));
        }

        /// <summary>
        /// An explicit activity type in the cache wins; otherwise the first attribute matching the
        /// device idiom is used, and no match throws instead of returning null.
        /// </summary>
        public static Type RetrieveActivityFromController(AppController controller)
        {
            // The cached value is cast to Type; InstantiateController is what writes it.
            if (controller.Cache.ContainsKey(ActivityTypeCacheKey))
                return (Type)controller.Cache[ActivityTypeCacheKey];

            var type = controller.GetType();
            // Uses the runtime type, so attributes on a subclass apply even when the caller holds
            // a base reference.
            var navigationAttributes = GetCurrentIdiomNavigationAttribute(type);

            // Turns "no attribute for this device" into an exception that names the controller
            // type and the idiom.
            if (navigationAttributes == null)
                throw AppNavigationException.ActivityNotAvailableForSpecificDevice(type, CrossDeviceInfo.Current.Idiom.ToString());

            // Only this type is returned; PrepareNavigate passes it to Intent.SetClass.
            return navigationAttributes.UIActivity;
        }

        /// <summary>
        /// Static caches here are shared by every activity in the process; tokens are matched by
        /// controller id plus request code, so one code may repeat across controllers.
        /// </summary>
        internal class IUIActivityOperator
        {
            /// <summary>
            /// Holds controllers between StartActivity and the new activity's OnCreate, and across
            /// configuration-change recreation; binding removes them again.
            /// </summary>
            private static List<AppController> AppControllerCache { get; } = new List<AppController>();

            /// <summary>
            /// Pending RequestPermissionsAsync calls; each entry is added when a request is sent
            /// and removed when its await ends or its controller's activity is destroyed.
            /// </summary>
            private static List<AppCancellationTokenSource> PermissionCancellationTokenCache { get; } = new List<AppCancellationTokenSource>();

            /// <summary>
            /// Pending StartActivityForResultAsync calls, handled the same way as the permission
            /// tokens.
            /// </summary>
            private static List<AppCancellationTokenSource> ResultCancellationTokenCache { get; } = new List<AppCancellationTokenSource>();

            /// <summary>
            /// Intent extra on the started activity naming its controller; the same string is also
            /// used as the property name when the id is copied onto the activity.
            /// </summary>
            private const string AppControllerIdIntentKey = "AppControllerId";
            /// <summary>
            /// Intent extra on the presenting activity that stays set while the activity it
            /// presented is in flight or alive.
            /// </summary>
            private const string PresentedAppControllerIdIntentKey = "PresentedAppControllerId";

            internal static IUIActivity Cast(Activity activity)
            {
                // A direct cast, so an activity that does not implement IUIActivity throws
                // InvalidCastException here.
                return (IUIActivity)activity;
            }

            internal static bool HasContext(Activity activity)
            {
                // An activity without an Application skips every base_handler call in this class.
                return activity.Application != null;
            }

            internal static Activity PresentingActivity(Activity activity)
            {
                // Null when no controller is bound or the controller has no presenter.
                return Cast(activity).AppController?.PresentingActivity;
            }

            internal static Activity PresentedActivity(Activity activity)
            {
                return Cast(activity).AppController?.PresentedActivity;
            }

            internal static void OnCreate(Activity activity, Bundle bundle, System.Action<Bundle> base_handler)
            {
                var avt = Cast(activity);

                // Without an application context the base handler is skipped and only the title is
                // taken from the ActivityAttribute label.
                if (avt.HasContext)
                    base_handler(bundle);
                else
                    activity.Title = ((ActivityAttribute[])System.Attribute.GetCustomAttributes(activity.GetType(), typeof(ActivityAttribute))).FirstOrDefault()?.Label;

                // Binding runs last in OnCreate, so AppController is set for any code that runs
                // after OnCreate returns.
                OnAppControllerBinding(avt);
            }

            internal static void OnCreateAfter(Activity activity, Bundle bundle)
            {
                var avt = Cast(activity);
                // Order is the activity's ViewCreate, then the controller's, then ViewLoaded; the
                // controller step is skipped when none is bound.
                avt.ViewCreate(bundle);
                avt.AppController?.ViewCreate(bundle);
                avt.ViewLoaded();
            }

            internal static void OnStart(Activity activity, System.Action base_handler)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                    base_handler();

                // Runs on every start, while the presented logic after it runs only the first
                // time.
                avt.ViewStart();
                avt.AppController?.ViewStart();

                OnActivityViewPresented(avt);
            }

            internal static void OnResume(Activity activity, System.Action base_handler)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                    base_handler();

                // Same pattern as the other lifecycle relays: base handler only with a context,
                // then the activity callback, then the controller callback when one is bound.
                avt.ViewResume();
                avt.AppController?.ViewResume();
            }

            internal static void OnPause(Activity activity, System.Action base_handler)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                    base_handler();

                // The controller is notified after the activity, so controller code sees the
                // activity already paused.
                avt.ViewPause();
                avt.AppController?.ViewPause();
            }

            internal static void OnStop(Activity activity, System.Action base_handler)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                    base_handler();

                // Stop is relayed in the same order as pause.
                avt.ViewStop();
                avt.AppController?.ViewStop();
            }

            internal static void OnRestart(Activity activity, System.Action base_handler)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                    base_handler();

                // Restart reaches the controller only when one is bound.
                avt.ViewRestart();
                avt.AppController?.ViewRestart();
            }

            internal static void OnDestroy(Activity activity, System.Action base_handler)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                    base_handler();

                // Must run before the View* callbacks so pending awaits are cancelled and
                // presenter links cleared first; true only for a real finish, not a configuration
                // change.
                var isAppControllerClose = OnActivityDestroy(avt);

                // By now the activity's pending tasks have been cancelled, so awaits end before
                // ViewDestroy runs.
                avt.ViewDestroy();
                avt.AppController?.ViewDestroy();

                // OnClose is called by name on the activity, so dismissal callbacks and the
                // OnViewDismissed event happen only when the activity truly finishes.
                if (isAppControllerClose)
                    AndroidUtilities.InvokeMethod("OnClose", activity);
            }

            /// <summary>
            /// Reached by name from OnActivityDestroy during a configuration change, before the
            /// controller is parked for the new instance.
            /// </summary>
            internal static void OnReset(Activity activity)
            {
                var avt = Cast(activity);
                avt.ViewReset();
                avt.AppController?.ViewReset();
            }

            internal static void OnClose(Activity activity)
            {
                var avt = Cast(activity);
                // Clearing IsViewPresented lets OnActivityViewPresented run again for a later
                // presentation.
                AndroidUtilities.SetPropertyValue("IsViewPresented", activity, false);
                avt.ViewDismissed();
                avt.AppController?.ViewDismissed();
                // Raising the controller's OnViewDismissed field is what lets a pending
                // FinishAsync complete.
                AndroidUtilities.InvokeFieldMulticastDelegate(typeof(AppController), "OnViewDismissed", avt.AppController, avt.AppController, System.EventArgs.Empty);
            }

            internal static void OnConfigurationChanged(Activity activity, Configuration configuration, System.Action<Configuration> base_handler)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                    base_handler(configuration);

                // Only the activity is told about the configuration; the controller gets no
                // callback here.
                avt.ViewConfigurationChanged(configuration);
            }

            internal static void OnBackPressed(Activity activity, System.Action base_handler)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                {
                    // ViewBackPressed returning false consumes the press, and the default back
                    // handling is skipped.
                    if (avt.ViewBackPressed())
                        base_handler();
                }
                else
                    avt.Activity?.OnBackPressed();
            }

            internal static void Finish(Activity activity, System.Action base_handler)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                {
                    // The activity this one presented is finished first, so the child closes
                    // together with its presenter.
                    avt.PresentedActivity?.Finish();
                    base_handler();
                }
                else
                    avt.Activity?.Finish();
            }

            /// <summary>
            /// Completes only after OnViewDismissed fires; with no controller nothing cancels the
            /// source, so the infinite delay never ends.
            /// </summary>
            internal static async Task FinishAsync(Activity activity)
            {
                var avt = Cast(activity);
                var controller = avt.AppController;
                var source = new CancellationTokenSource();

                // The handler cancels the source, which ends the endless delay below.
                EventHandler handler = (s, e) =>
                {
                    source.Cancel();
                };

                // Subscribed before Finish, so a dismissal raised during Finish is not missed.
                if (controller != null)
                    controller.OnViewDismissed += handler;

                activity.Finish();

                // A delay of -1 waits until the token is cancelled.
                await AndroidUtilities.DelayAsync(-1, source.Token);

                // Unsubscribed after the wait so the controller keeps no reference to this source.
                if (controller != null)
                    controller.OnViewDismissed -= handler;
            }

            internal static async Task<Android.Content.PM.Permission[]> RequestPermissionsAsync(Activity activity, params string[] permissions)
            {
                // Swaps in the underlying activity so that the request and its token id come from
                // the real Android activity.
                activity = Cast(activity).Activity;

                var token = new AppCancellationTokenSource();
                // The id ties the token to the controller, so OnActivityDestroy can cancel all
                // tokens of one controller at once.
                token.Id = Cast(activity).AppControllerId;
                // Picks a request code in the range 2000000000 to int.MaxValue not already used by
                // this controller's pending permission requests.
                token.Code = AndroidUtilities.GetRandomNumber(PermissionCancellationTokenCache.Where(x => x.Id == token.Id).Select(x => x.Code), 2000000000, int.MaxValue);

                activity.RequestPermissions(permissions, token.Code);

                // Added after RequestPermissions; OnRequestPermissionsResult looks the token up in
                // this list by controller id and code.
                PermissionCancellationTokenCache.Add(token);
                // Waits until OnRequestPermissionsResult or OnActivityDestroy cancels the token.
                var value = await AndroidUtilities.DelayAsync(-1, token);
                // Removing an entry that OnActivityDestroy has already removed does nothing.
                PermissionCancellationTokenCache.Remove(token);
                // The value is the grant_results array stored in Instance by
                // OnRequestPermissionsResult.
                return (Android.Content.PM.Permission[])value;
            }

            internal static void OnRequestPermissionsResult(Activity activity, System.Action<int, string[], Android.Content.PM.Permission[]> base_handler, int request_code, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grant_results)
            {
                var avt = Cast(activity);

                // Context-less activities neither call the base handler nor complete any pending
                // token.
                if (avt.HasContext)
                {
                    base_handler(request_code, permissions, grant_results);

                    // Results with codes not issued here, or for another controller, are ignored
                    // after the base handler runs.
                    var cancellation = PermissionCancellationTokenCache.FirstOrDefault(x => x.Id == avt.AppControllerId && x.Code == request_code);

                    if (cancellation == null) return;

                    // The result is stored before cancelling so the awaiting DelayAsync can return
                    // it as its value.
                    cancellation.Instance = grant_results;
                    cancellation.Cancel();
                }
            }

            internal static async Task<IntentResult> StartActivityForResultAsync(Activity activity, Intent intent)
            {
                // Same scheme as RequestPermissionsAsync, but tokens live in
                // ResultCancellationTokenCache and the value is an IntentResult.
                activity = Cast(activity).Activity;

                var token = new AppCancellationTokenSource();
                token.Id = Cast(activity).AppControllerId;
                // Example: if this controller already waits on code 2000000005, the new code is
                // drawn from 2000000000 to int.MaxValue excluding it; codes used by other
                // controllers are not excluded.
                token.Code = AndroidUtilities.GetRandomNumber(ResultCancellationTokenCache.Where(x => x.Id == token.Id).Select(x => x.Code), 2000000000, int.MaxValue);

                activity.StartActivityForResult(intent, token.Code);

                ResultCancellationTokenCache.Add(token);
                var value = await AndroidUtilities.DelayAsync(-1, token);
                ResultCancellationTokenCache.Remove(token);
                // Cast of the IntentResult that OnActivityResult stores before cancelling.
                return (IntentResult)value;
            }

            internal static void OnActivityResult(Activity activity, System.Action<int, Result, Intent> base_handler, int request_code, [GeneratedEnum] Result result_code, Intent data)
            {
                var avt = Cast(activity);

                if (avt.HasContext)
                {
                    base_handler(request_code, result_code, data);

                    // Matched by both controller id and request code, as in the permission path.
                    var cancellation = ResultCancellationTokenCache.FirstOrDefault(x => x.Id == avt.AppControllerId && x.Code == request_code);

                    // Results with no matching token return early, so the controller's
                    // OnActivityResult is never called for them.
                    if (cancellation == null) return;

                    // Result code and data are packed together so the awaiting call receives both.
                    cancellation.Instance = new IntentResult(result_code, data);
                    cancellation.Cancel();

                    // The controller is told after the await has been released.
                    avt.AppController?.OnActivityResult(request_code, result_code, data);
                }
            }

            public static TAppController InstantiateController<TAppController, TActivity>(params object[] args)
               where TAppController : AppController
               where TActivity : Activity
            {
                // The operator's InstantiateController overloads forward to AppNavigation, so
                // StartActivity here resolves to the same cache-pinning logic.
                return AppNavigation.InstantiateController<TAppController, TActivity>(args);
            }

            public static AppController InstantiateController<TActivity>()
               where TActivity : Activity
            {
                // Equivalent to the parameterless AppNavigation overload; the fresh controller is
                // pinned to TActivity.
                return AppNavigation.InstantiateController<TActivity>(new AppController());
            }

            public static AppController InstantiateController<TActivity>(AppController controller)
               where TActivity : Activity
            {
                return AppNavigation.InstantiateController<TActivity>(controller);
            }

            internal static bool StartActivity<TAppController>(Activity activity, params object[] args)
                where TAppController : AppController
            {
                // The activity type is not pinned, so it comes from TAppController's
                // NavigationAttribute for the current idiom.
                return PrepareNavigate(Cast(activity).Activity, (AppController)Activator.CreateInstance(typeof(TAppController), args), new Intent());
            }

            internal static bool StartActivity<TAppController>(Activity activity, Intent intent, params object[] args)
                where TAppController : AppController
            {
                // Caller-supplied intent extras are kept, but AppControllerId must not be among
                // them.
                return PrepareNavigate(Cast(activity).Activity, (AppController)Activator.CreateInstance(typeof(TAppController), args), intent);
            }

            internal static bool StartActivity(Activity activity, AppController controller)
            {
                // A null controller is replaced by a new AppController inside PrepareNavigate.
                return PrepareNavigate(Cast(activity).Activity, controller, new Intent());
            }

            internal static bool StartActivity(Activity activity, AppController controller, Intent intent)
            {
                return PrepareNavigate(Cast(activity).Activity, controller, intent);
            }

            internal static bool StartActivity<TAppController, TActivity>(Activity activity, params object[] args)
                where TAppController : AppController
                where TActivity : Activity
            {
                // Pins TActivity, so the controller's attributes are ignored.
                return PrepareNavigate(Cast(activity).Activity, InstantiateController<TAppController, TActivity>(args), new Intent());
            }

            internal static bool StartActivity<TActivity>(Activity activity)
                where TActivity : Activity
            {
                // Shows TActivity with a fresh plain controller.
                return PrepareNavigate(Cast(activity).Activity, InstantiateController<TActivity>(), new Intent());
            }

            internal static bool StartActivity<TActivity>(Activity activity, AppController controller)
                where TActivity : Activity
            {
                // The given controller is pinned to TActivity before PrepareNavigate checks
                // whether it is already bound.
                return PrepareNavigate(Cast(activity).Activity, InstantiateController<TActivity>(controller), new Intent());
            }

            internal static bool StartActivity<TAppController, TActivity>(Activity activity, Intent intent, params object[] args)
                where TAppController : AppController
                where TActivity : Activity
            {
                // Combines argument-constructed controller, pinned activity and caller intent.
                return PrepareNavigate(Cast(activity).Activity, InstantiateController<TAppController, TActivity>(args), intent);
            }

            internal static bool StartActivity<TActivity>(Activity activity, Intent intent)
                where TActivity : Activity
            {
                // Fresh controller, pinned activity, caller intent.
                return PrepareNavigate(Cast(activity).Activity, InstantiateController<TActivity>(), intent);
            }

            internal static bool StartActivity<TActivity>(Activity activity, AppController controller, Intent intent)
                where TActivity : Activity
            {
                // Pins the given controller and keeps the caller's intent extras.
                return PrepareNavigate(Cast(activity).Activity, InstantiateController<TActivity>(controller), intent);
            }

            /// <summary>
            /// Returns false for context-less activities, which just copy id and back-link from
            /// their own controller.
            /// </summary>
            private static bool OnAppControllerBinding(IUIActivity activity)
            {
                if (!activity.HasContext)
                {
                    // A context-less activity takes its id from the controller it already has,
                    // without reading the intent.
                    AndroidUtilities.SetPropertyValue(AppControllerIdIntentKey, activity, activity.AppController?.AppControllerId);
                    AndroidUtilities.SetPropertyValue("Activity", activity.AppController, activity);
                    return false;
                }

                var avt = (Activity)activity;
                // Null when the activity was started without PrepareNavigate, for example as a
                // launcher entry.
                var appControllerId = avt.Intent.GetStringExtra(AppControllerIdIntentKey);
                // An activity started outside PrepareNavigate has no id extra and gets a fresh
                // controller, whose id is then written back into the intent so recreation finds
                // it.
                var appController = AppControllerCache.FirstOrDefault(x => x.AppControllerId == appControllerId) ?? new AppController();

                // A found controller already has its id in the intent, so only a fresh one is
                // written back.
                if (appControllerId == null)
                    avt.Intent.PutExtra(AppControllerIdIntentKey, appController.AppControllerId);

                // Property names are passed as strings, so they must match the members on
                // AppController and the activity.
                AndroidUtilities.SetPropertyValue("Activity", appController, activity);
                // Links the presenter's controller forward to this one; the back-link
                // PresentingAppController was set in PrepareNavigate.
                AndroidUtilities.SetPropertyValue("PresentedAppController", appController.PresentingAppController, appController);
                AndroidUtilities.SetPropertyValue(AppControllerIdIntentKey, activity, appController.AppControllerId);
                AndroidUtilities.SetPropertyValue("AppController", activity, appController);
                // Removed once bound; OnActivityDestroy adds it back on a configuration change so
                // the recreated activity rebinds the same controller.
                AppControllerCache.Remove(appController);

                return true;
            }

            private static void OnActivityViewPresented(IUIActivity activity)
            {
                // Guards against repeat calls from later OnStart events; ControllerLoaded runs at
                // most once per controller.
                if (!activity.IsViewPresented)
                {
                    // Set before the callbacks, so a re-entrant OnStart sees the flag and skips.
                    AndroidUtilities.SetPropertyValue("IsViewPresented", activity, true);

                    activity.ViewPresented();
                    activity.AppController?.ViewPresented();

                    // The event is raised after both ViewPresented callbacks.
                    AndroidUtilities.InvokeFieldMulticastDelegate(typeof(AppController), "OnViewPresented", activity.AppController, activity.AppController, System.EventArgs.Empty);

                    // Comparing with false also skips when no controller is bound, because null is
                    // not equal to false.
                    if (activity.AppController?.IsControllerLoaded == false)
                    {
                        AndroidUtilities.SetPropertyValue("IsControllerLoaded", activity.AppController, true);
                        activity.AppController.ControllerLoaded();
                    }
                }
            }

            private static bool OnActivityDestroy(IUIActivity activity)
            {
                // Context-less activities keep their tokens and controller links, and OnClose is
                // not triggered.
                if (!activity.HasContext)
                    return false;

                // ToList copies the matches, so removing entries inside ForEach does not change
                // the sequence being walked; cancelling releases the awaiting call.
                PermissionCancellationTokenCache.Where(x => x.Id == activity.AppControllerId).ToList().ForEach(x =>
                {
                    x.Cancel();
                    PermissionCancellationTokenCache.Remove(x);
                });

                ResultCancellationTokenCache.Where(x => x.Id == activity.AppControllerId).ToList().ForEach(x =>
                {
                    x.Cancel();
                    ResultCancellationTokenCache.Remove(x);
                });

                // On recreation the controller is kept for the next instance and links stay; only
                // OnReset runs.
                if (((Activity)activity).IsChangingConfigurations)
                {
                    // Reset callbacks run before the controller is parked for the recreated
                    // activity.
                    AndroidUtilities.InvokeMethod("OnReset", activity);

                    if (activity.AppController != null)
                        AppControllerCache.Add(activity.AppController);

                    return false;
                }
                else
                {
                    // Clearing this extra lets the presenting activity navigate again, since
                    // IsNavigable refuses while it is set.
                    activity.AppController?.PresentingActivity?.Intent?.RemoveExtra(PresentedAppControllerIdIntentKey);
                    // Both directions of each presenter link are cleared: the presenter forgets
                    // this controller, and the controller this one presented forgets it.
                    AndroidUtilities.SetPropertyValue("PresentedAppController", activity.AppController?.PresentingAppController, null);
                    AndroidUtilities.SetPropertyValue("PresentingAppController", activity.AppController?.PresentedAppController, null);
                    // Finally, this controller's own links are dropped.
                    AndroidUtilities.SetPropertyValue("PresentingAppController", activity.AppController, null);
                    AndroidUtilities.SetPropertyValue("PresentedAppController", activity.AppController, null);
                    return true;
                }
            }

            /// <summary>
            /// Refuses navigation while a presentation is pending, the activity is ending, a live
            /// presented activity exists, or controllers are waiting to bind.
            /// </summary>
            private static bool IsNavigable(Activity activity)
            {
                // Set by PrepareNavigate on this activity and cleared when the activity it
                // presented finishes.
                if (activity.Intent.HasExtra(PresentedAppControllerIdIntentKey))
                    return false;

                // A destroyed activity that is only changing configuration is not refused by this
                // check.
                if ((activity?.IsDestroyed == true && activity?.IsChangingConfigurations == false) || activity?.IsFinishing == true)
                    return false;

                var activity2 = Cast(activity);

                // A presented activity that is finishing or destroyed no longer blocks.
                if (activity2.PresentedActivity != null)
                    if (activity2.PresentedActivity?.IsDestroyed == false)
                        if (activity2.PresentedActivity?.IsFinishing == false)
                            return false;

                // A controller waiting in the cache, either parked for recreation or on its way to
                // a new activity, blocks any presenter that currently shows nothing.
                if (activity2.PresentedActivity == null && AppControllerCache.Count > 0)
                    return false;

                return true;
            }

            private static bool PrepareNavigate(Activity activity, AppController controller, Intent intent)
            {
                // Tracks whether the extra was written, so the catch block removes it only when
                // needed.
                var isPresenterMarked = false;

                try
                {
                    // A controller already bound to an activity cannot be presented again.
                    if (controller?.Activity != null)
                        throw AppNavigationException.ItemHasBeenUsed(nameof(AppController));

                    // Returns false without side effects when navigation is refused.
                    if (!IsNavigable(activity)) return false;
                    if (controller == null) controller = new AppController();

                    // Marks the presenter busy before starting so a second navigation call returns
                    // false.
                    activity.Intent.PutExtra(PresentedAppControllerIdIntentKey, controller.AppControllerId);
                    isPresenterMarked = true;

                    // May throw when no activity fits the current idiom; the catch block then
                    // clears the presenter mark.
                    var activityType = RetrieveActivityFromController(controller);

                    AssignActivityId(controller, intent);
                    // Links the new controller back to the presenter's controller before it is
                    // parked.
                    AndroidUtilities.SetPropertyValue("PresentingAppController", controller, Cast(activity).AppController);
                    // Parked until the new activity's OnCreate binds and removes it.
                    AppControllerCache.Add(controller);

                    intent.SetClass(activity, activityType);
                    // Returning true means the start was issued; the new activity is created later
                    // by Android.
                    activity.StartActivity(intent);

                    return true;
                }
                catch (System.Exception e)
                {
                    // Undoes the presenter mark, the back-link and the parked entry, so a failed
                    // attempt leaves the presenter able to navigate.
                    if (isPresenterMarked)
                        activity.Intent.RemoveExtra(PresentedAppControllerIdIntentKey);

                    AndroidUtilities.SetPropertyValue("PresentingAppController", controller, null);
                    AppControllerCache.Remove(controller);
                    throw e;
                }
            }

            private static void AssignActivityId(AppController controller, Intent intent)
            {
                // The id key is reserved; a caller-supplied value would clash with the binding
                // lookup.
                if (intent.HasExtra(AppControllerIdIntentKey))
                   throw AppNavigationException.ReservedKeywordUsed(AppControllerIdIntentKey);

                // The id is the only link between the intent and the parked controller.
                intent.PutExtra(AppControllerIdIntentKey, controller.AppControllerId);
            }
        }
    }
}
