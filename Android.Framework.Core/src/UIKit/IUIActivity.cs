/*
 * Contract for an activity wrapper that pairs an Android Activity with an AppController. It has
 * lifecycle hooks, data-change notifications inherited from both adapter interfaces, permission
 * and activity-result requests as Tasks, and navigation overloads. The navigation overloads take a
 * controller instance, or a controller type plus arguments, with or without an explicit activity
 * type and Intent. It also exposes the presenting and presented activities around this one, and an
 * asynchronous finish.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Framework.Core.UIKit {
	/// <summary>
	/// Inherits both the untyped notifications and the object-keyed ones, so implementers provide
	/// both sets.
	/// </summary>
	public interface IUIActivity : IUISourceAdapter, IUISourceAdapter<object> {
		string AppControllerId { get; }
		DateTime Created { get; }
		Framework.Core.Application.AppController AppController { get; }
		bool HasContext { get; }

		Activity Activity { get; }

		IUIActivity IUIActivity { get; }
		Activity PresentingActivity { get; }
		Activity PresentedActivity { get; }
		bool IsViewPresented { get; }

		/// <summary>
		/// Receives the saved-state Bundle, in the same position as Activity.OnCreate.
		/// </summary>
		void ViewCreate(Bundle bundle);
		void ViewLoaded();
		void ViewPresented();
		void ViewStart();
		void ViewResume();
		void ViewPause();
		void ViewStop();
		void ViewRestart();
		void ViewDestroy();
		void ViewReset();
		void ViewDismissed();
		void ViewConfigurationChanged(Configuration configuration);
		bool ViewBackPressed();
		/// <summary>
		/// Supplies both the new and the previous size, matching the order used by
		/// View.OnSizeChanged.
		/// </summary>
		void ViewSizeChanged(int width, int height, int old_width, int old_height);

		/// <summary>
		/// Completes with one Permission value per requested permission.
		/// </summary>
		Task<Permission[]> RequestPermissionsAsync(params string[] permissions);
		Task<Framework.Core.Application.IntentResult> StartActivityForResultAsync(Intent intent);
		/// <summary>
		/// Creates a controller of the requested type from args, bound to TActivity.
		/// </summary>
		TAppController InstantiateController<TAppController, TActivity>(params object[] args)
			where TAppController : Framework.Core.Application.AppController
			where TActivity : Activity;
		Framework.Core.Application.AppController InstantiateController<TActivity>() where TActivity : Activity;
		Framework.Core.Application.AppController InstantiateController<TActivity>(Framework.Core.Application.AppController controller)
			where TActivity : Activity;
		/// <summary>
		/// The StartActivity overloads differ only in how the target is named: a controller
		/// instance, a controller type with args, an activity type, or both types. Some also take
		/// an Intent; each returns a bool.
		/// </summary>
		bool StartActivity<TAppController>(params object[] args)
			where TAppController : Framework.Core.Application.AppController;
		bool StartActivity<TAppController>(Intent intent, params object[] args)
			where TAppController : Framework.Core.Application.AppController;
		bool StartActivity(Framework.Core.Application.AppController controller);
		bool StartActivity(Framework.Core.Application.AppController controller, Intent intent);
		bool StartActivity<TAppController, TActivity>(params object[] args)
			where TAppController : Framework.Core.Application.AppController
			where TActivity : Activity;
		bool StartActivity<TActivity>() where TActivity : Activity;
		bool StartActivity<TActivity>(Framework.Core.Application.AppController controller) where TActivity : Activity;
		bool StartActivity<TAppController, TActivity>(Intent intent, params object[] args)
			where TAppController : Framework.Core.Application.AppController
			where TActivity : Activity;
		bool StartActivity<TActivity>(Intent intent) where TActivity : Activity;
		bool StartActivity<TActivity>(Framework.Core.Application.AppController controller, Intent intent)
			where TActivity : Activity;

		Task FinishAsync();
	}
}
