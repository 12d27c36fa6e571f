// Stand-in for Android.Views.View (Mono.Android). A view holds its state (id, tag, visibility,
// enabled, selected, padding, layout params, background) and its listeners; .NET events share the
// listener slot as in the Xamarin binding (Click += replaces a listener set before, and the other
// way round). Touches come from Android.App.DeviceHost: DispatchTouchEvent gives them to the touch
// listener, else OnTouchEvent clicks on the finger's lift. Drawing and measuring do nothing.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public enum DrawingCacheQuality { Auto = 0, Low = 0x80000, High = 0x100000 }

	public class View : Java.Lang.Object
	{
		IOnClickListener _onClick;
		IOnLongClickListener _onLongClick;
		IOnTouchListener _onTouch;
		EventHandler<ScrollChangeEventArgs> _scrollChange;

		public View(Context context) { Context = context; }
		public View(Context context, IAttributeSet attrs) : this(context) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>The view that has the focus (the one the keyboard types into), if any.</summary>
		internal static View Focused { get; set; }

		public Context Context { get; }
		public virtual int Id { get; set; } = -1;
		public Java.Lang.Object Tag { get; set; }
		public virtual ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Clickable { get; set; }
		public virtual bool LongClickable { get; set; }
		public virtual bool Focusable { get; set; }
		public virtual bool FocusableInTouchMode { get; set; }
		public virtual bool Selected { get; set; }
		public virtual bool IsFocused => Focused == this;
		public Drawable Background { get; set; }
		internal Color? BackgroundColor { get; private set; }
		public virtual float Elevation { get; set; }
		public virtual bool DrawingCacheEnabled { get; set; }
		public virtual DrawingCacheQuality DrawingCacheQuality { get; set; }
		public virtual bool HorizontalScrollBarEnabled { get; set; } = true;
		public virtual bool VerticalScrollBarEnabled { get; set; } = true;
		public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
		public IViewParent Parent { get; internal set; }
		public int Width { get; internal set; }
		public int Height { get; internal set; }
		public virtual int PaddingLeft { get; private set; }
		public virtual int PaddingTop { get; private set; }
		public virtual int PaddingRight { get; private set; }
		public virtual int PaddingBottom { get; private set; }
		internal GravityFlags ForegroundGravity { get; private set; }

		/// <summary>The topmost ancestor.</summary>
		internal View Root { get { View v = this; while (v.Parent is View p) v = p; return v; } }

		/// <summary>The window's token while the view is shown in an activity or dialog, else null.</summary>
		public IBinder WindowToken => global::Android.App.DeviceHost.Current.WindowTokenOf(this);

		public virtual void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
		public virtual void SetBackgroundColor(Color color) { BackgroundColor = color; Background = null; }
		public virtual void SetForegroundGravity(GravityFlags gravity) => ForegroundGravity = gravity;

		public event EventHandler Click
		{
			add { var impl = _onClick as ClickImplementor ?? new ClickImplementor(this); impl.Handler += value; SetOnClickListener(impl); }
			remove { if (_onClick is ClickImplementor impl) { impl.Handler -= value; if (impl.Handler == null) SetOnClickListener(null); } }
		}

		public event EventHandler<LongClickEventArgs> LongClick
		{
			add { var impl = _onLongClick as LongClickImplementor ?? new LongClickImplementor(); impl.Handler += value; _onLongClick = impl; LongClickable = true; }
			remove { if (_onLongClick is LongClickImplementor impl) { impl.Handler -= value; if (impl.Handler == null) _onLongClick = null; } }
		}

		public event EventHandler<TouchEventArgs> Touch
		{
			add { var impl = _onTouch as TouchImplementor ?? new TouchImplementor(); impl.Handler += value; SetOnTouchListener(impl); }
			remove { if (_onTouch is TouchImplementor impl) { impl.Handler -= value; if (impl.Handler == null) SetOnTouchListener(null); } }
		}

		public event EventHandler<ScrollChangeEventArgs> ScrollChange { add => _scrollChange += value; remove => _scrollChange -= value; }

		/// <summary>Setting a click listener makes the view clickable, as on Android.</summary>
		public virtual void SetOnClickListener(IOnClickListener l) { _onClick = l; if (l != null) Clickable = true; }
		public virtual void SetOnTouchListener(IOnTouchListener l) => _onTouch = l;

		internal bool HasClickListener => _onClick != null;
		internal bool HasLongClickListener => _onLongClick != null;
		internal bool HasTouchListener => _onTouch != null;

		public virtual bool PerformClick()
		{
			if (_onClick == null) return false;
			_onClick.OnClick(this);
			return true;
		}

		public virtual bool PerformLongClick() => _onLongClick?.OnLongClick(this) ?? false;

		/// <summary>The touch listener sees the event first; when it does not consume it, OnTouchEvent clicks on the lift.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (Enabled && _onTouch != null && _onTouch.OnTouch(this, e)) return true;
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!Enabled) return Clickable || LongClickable;
			if (!Clickable && !LongClickable) return false;
			if (e.ActionMasked == MotionEventActions.Down && FocusableInTouchMode) RequestFocus();
			if (e.ActionMasked == MotionEventActions.Up && Clickable) PerformClick();
			return true;
		}

		public bool RequestFocus() { Focused = this; return true; }

		/// <summary>Queued on the UI thread.</summary>
		public virtual bool Post(Action action) { Looper.MainLooper.Post(action); return true; }

		/// <summary>Nothing is drawn, so an animation ends as soon as the UI thread gets to it.</summary>
		public virtual void StartAnimation(Animation animation) => Post(() => animation.End());
		public virtual void ClearAnimation() { }

		/// <summary>Views are not laid out on a screen here: every view sits at (0, 0).</summary>
		public virtual void GetLocationInWindow(int[] outLocation) { outLocation[0] = 0; outLocation[1] = 0; }
		public virtual void GetLocationOnScreen(int[] outLocation) { outLocation[0] = 0; outLocation[1] = 0; }

		/// <summary>Gives the view its size; OnSizeChanged follows when the size changes.</summary>
		public void Layout(int l, int t, int r, int b)
		{
			int oldWidth = Width, oldHeight = Height;
			Width = r - l; Height = b - t;
			if (Width != oldWidth || Height != oldHeight) OnSizeChanged(Width, Height, oldWidth, oldHeight);
		}

		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
		/// <summary>As on Android, the view's scroll-change listener hears of it.</summary>
		protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) => _scrollChange?.Invoke(this, new ScrollChangeEventArgs(this, l, t, oldl, oldt));

		public interface IOnClickListener : IJavaObject { void OnClick(View v); }
		public interface IOnLongClickListener : IJavaObject { bool OnLongClick(View v); }
		public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }

		sealed class ClickImplementor : Java.Lang.Object, IOnClickListener
		{
			readonly View _sender;
			public ClickImplementor(View sender) { _sender = sender; }
			public EventHandler Handler;
			public void OnClick(View v) => Handler?.Invoke(_sender, EventArgs.Empty);
		}

		sealed class LongClickImplementor : Java.Lang.Object, IOnLongClickListener
		{
			public EventHandler<LongClickEventArgs> Handler;
			public bool OnLongClick(View v) { var e = new LongClickEventArgs(true); Handler?.Invoke(v, e); return e.Handled; }
		}

		sealed class TouchImplementor : Java.Lang.Object, IOnTouchListener
		{
			public EventHandler<TouchEventArgs> Handler;
			public bool OnTouch(View v, MotionEvent e) { var args = new TouchEventArgs(true, e); Handler?.Invoke(v, args); return args.Handled; }
		}

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class ScrollChangeEventArgs : EventArgs
		{
			public ScrollChangeEventArgs(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY) { V = v; ScrollX = scrollX; ScrollY = scrollY; OldScrollX = oldScrollX; OldScrollY = oldScrollY; }
			public View V { get; }
			public int ScrollX { get; }
			public int ScrollY { get; }
			public int OldScrollX { get; }
			public int OldScrollY { get; }
		}

		/// <summary>Android's packing of a size and a mode into one int.</summary>
		public static class MeasureSpec
		{
			const int ModeMask = unchecked((int)0xC0000000);
			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
			public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
			public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
		}
	}

	public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000, AtMost = unchecked((int)0x80000000) }

	public interface IViewParent : IJavaObject
	{
		void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
	}

	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

	public sealed class MotionEvent : Java.Lang.Object
	{
		internal MotionEvent(MotionEventActions action) { ActionMasked = action; }
		public MotionEventActions ActionMasked { get; set; }
		public MotionEventActions Action => ActionMasked;
	}

	/// <summary>A drawing surface; nothing draws here.</summary>
	public sealed class Surface : Java.Lang.Object { Surface() { } }
}
