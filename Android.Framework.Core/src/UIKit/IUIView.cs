/*
 * Lets a view publish size changes as an event that others can subscribe to.
 */
namespace Android.Framework.Core.UIKit {
	public interface IUIView {
		event UIViewOnSizeChangedDelegate OnViewSizeChanged;
	}
}
