/*
 * Gives an activity typed access to its controller, limited to AppController subclasses.
 */
using Android.Framework.Core.Application;

namespace Android.Framework.Core.UIKit {
	public interface IUIActivity<TAppController> where TAppController : AppController {
		TAppController Controller { get; }
	}
}
