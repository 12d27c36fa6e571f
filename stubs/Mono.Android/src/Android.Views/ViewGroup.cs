// Stand-in for Android.Views.ViewGroup and its layout params (Mono.Android): a view that holds
// child views in order. Adding a view that already has a parent throws, as on Android.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	[Flags]
	public enum GravityFlags
	{
		CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Top = 48, Bottom = 80,
		Start = 0x800003, End = 0x800005,
	}

	public enum LayoutDirection { Ltr = 0, Rtl = 1, Inherit = 2, Locale = 3 }

	public abstract class ViewGroup : View, IViewParent
	{
		readonly List<View> _children = new List<View>();

		protected ViewGroup(Context context) : base(context) { }
		protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal IReadOnlyList<View> Children => _children;
		public virtual int ChildCount => _children.Count;
		public virtual bool MotionEventSplittingEnabled { get; set; } = true;
		internal bool ClipChildren { get; private set; } = true;
		internal bool ClipToPadding { get; private set; } = true;

		public virtual View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

		public virtual void AddView(View child) => AddView(child, -1);

		public virtual void AddView(View child, int index)
		{
			if (child == null) throw new ArgumentNullException(nameof(child));
			// Throws InvalidOperationException in this stub, where Android throws
			// Java.Lang.IllegalStateException.
			if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			if (child.LayoutParameters == null) child.LayoutParameters = GenerateDefaultLayoutParams();
			// An index above ChildCount appends the child here, where Android throws an
			// IndexOutOfBoundsException; a negative index appends on both.
			if (index < 0 || index > _children.Count) index = _children.Count;
			_children.Insert(index, child);
			child.Parent = this;
		}

		public virtual void RemoveView(View view)
		{
			if (view != null && _children.Remove(view)) view.Parent = null;
		}

		public virtual void RemoveAllViews()
		{
			foreach (var child in _children) child.Parent = null;
			_children.Clear();
		}

		public virtual void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;
		public virtual void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;
		/// <summary>
		/// Does nothing in this stub; on Android it records the flag and passes the request up to
		/// the parent.
		/// </summary>
		public void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { }

		internal virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public virtual int MarginStart { get; set; }
			public virtual int MarginEnd { get; set; }
			public virtual LayoutDirection LayoutDirection { get; set; }
			public virtual void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}
	}

	[Flags]
	public enum SoftInput
	{
		StateHidden = 0x2, StateAlwaysHidden = 0x3, StateAlwaysVisible = 0x5, AdjustResize = 0x10, AdjustPan = 0x20,
	}

	public class Display : Java.Lang.Object
	{
		internal Display() { }
		public virtual void GetMetrics(DisplayMetrics outMetrics) => Android.Content.Res.Resources.Instance.DisplayMetrics.CopyTo(outMetrics);
		/// <summary>
		/// Gives the same metrics as GetMetrics here, while on Android the real metrics also count
		/// the system bars.
		/// </summary>
		public virtual void GetRealMetrics(DisplayMetrics outMetrics) => Android.Content.Res.Resources.Instance.DisplayMetrics.CopyTo(outMetrics);
	}

	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	internal sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		internal static WindowManager Instance { get; } = new WindowManager();
		public Display DefaultDisplay { get; } = new Display();
	}

	public interface IMenuItem : IJavaObject
	{
		Java.Lang.ICharSequence TitleFormatted { get; }
	}

	public interface IMenu : IJavaObject
	{
		IMenuItem Add(Java.Lang.ICharSequence title);
	}

	public static class IMenuExtensions
	{
		public static IMenuItem Add(this IMenu self, string title) => self.Add(new Java.Lang.String(title));
	}

	/// <summary>A menu's items in the order they were added.</summary>
	internal sealed class Menu : Java.Lang.Object, IMenu
	{
		internal List<IMenuItem> Items { get; } = new List<IMenuItem>();
		public IMenuItem Add(Java.Lang.ICharSequence title) { var item = new MenuItem(title); Items.Add(item); return item; }

		sealed class MenuItem : Java.Lang.Object, IMenuItem
		{
			public MenuItem(Java.Lang.ICharSequence title) { TitleFormatted = title; }
			public Java.Lang.ICharSequence TitleFormatted { get; }
		}
	}
}
