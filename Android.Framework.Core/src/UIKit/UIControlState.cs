/*
 * Maps named control states onto Android state attribute ids, so the values can go straight into
 * the int state sets that Android state lists match against. Each positive member asks for a state
 * to be on. Unselected, Disabled and Unchecked are the negated ids, and a negated id in a state
 * set asks for that state to be off.
 */
namespace Android.Framework.Core.UIKit {
	public enum UIControlState {
		Selected = global::Android.Resource.Attribute.StateSelected,
		/// <summary>
		/// A state set that holds both Selected and Unselected can match no view, since one needs
		/// the flag set and the other needs it clear.
		/// </summary>
		Unselected = -global::Android.Resource.Attribute.StateSelected,
		Pressed = global::Android.Resource.Attribute.StatePressed,
		Multiline = 16843597,
		Middle = global::Android.Resource.Attribute.StateMiddle,
		LongPressable = global::Android.Resource.Attribute.StateLongPressable,
		Last = global::Android.Resource.Attribute.StateLast,
		Hovered = global::Android.Resource.Attribute.StateHovered,
		Focused = global::Android.Resource.Attribute.StateFocused,
		Single = global::Android.Resource.Attribute.StateSingle,
		First = global::Android.Resource.Attribute.StateFirst,
		Enabled = global::Android.Resource.Attribute.StateEnabled,
		Disabled = -global::Android.Resource.Attribute.StateEnabled,
		Empty = global::Android.Resource.Attribute.StateEmpty,
		DragHovered = global::Android.Resource.Attribute.StateDragHovered,
		DragCanAccept = global::Android.Resource.Attribute.StateDragCanAccept,
		Checked = global::Android.Resource.Attribute.StateChecked,
		Unchecked = -global::Android.Resource.Attribute.StateChecked,
		Checkable = global::Android.Resource.Attribute.StateCheckable,
		Active = global::Android.Resource.Attribute.StateActive,
		Activated = global::Android.Resource.Attribute.StateActivated,
		Expanded = global::Android.Resource.Attribute.StateExpanded,
		WindowFocused = global::Android.Resource.Attribute.StateWindowFocused,
		ListAnimator = 16843848,
		NotNeeded = 16842774,
		/// <summary>
		/// The control's plain state, as the style code names it: enabled. The UIControlState*
		/// names are the same states under the names the theme buttons use (Highlighted is
		/// Pressed).
		/// </summary>
		Normal = Enabled,
		/// <summary>
		/// These members share values with earlier ones, so Enum.ToString or Enum.GetName on such a
		/// value may give either name. Compare these members by value, never by their text.
		/// </summary>
		UIControlStateNormal = Enabled,
		UIControlStateHighlighted = Pressed,
		UIControlStateSelected = Selected,
		UIControlStateUnselected = Unselected,
		UIControlStateFocused = Focused,
		UIControlStateDisabled = Disabled,
	}
}
