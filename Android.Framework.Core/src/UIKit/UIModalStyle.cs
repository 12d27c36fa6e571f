/*
 * Named modal presentation styles, numbered from zero in declaration order, so FullScreen is the
 * default value.
 */
namespace Android.Framework.Core.UIKit {
	public enum UIModalStyle {
		FullScreen, Auto, Small, Medium, Large, SmallAuto, MediumAuto, LargeAuto, ModalCenteredOverlay, ModalFullscreenKeyboardOverlay
	}
}
