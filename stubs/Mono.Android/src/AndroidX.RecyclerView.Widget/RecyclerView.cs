// Stand-in for AndroidX.RecyclerView.Widget. The recycler view makes its rows as Android does,
// only without scrolling off screen: every position of the adapter gets a view holder
// (OnCreateViewHolder, OnBindViewHolder) whose item view is a child of the recycler view. Setting
// the adapter and each Notify* call schedule a layout pass on the UI thread, which makes, rebinds,
// moves or removes the rows; holders are reused for their position when the view type matches.
// A layout pass that changes the row in view (the one last scrolled to) or the number of rows tells
// the scroll-change listeners, as Android does after such a layout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
	public class RecyclerView : ViewGroup
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;
		public const int NoPosition = -1;

		readonly List<ViewHolder> _holders = new List<ViewHolder>();
		readonly List<Action> _pending = new List<Action>();
		readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
		bool _layoutPosted, _invalid;
		(int Position, int Count) _shown = (NoPosition, 0);
		Adapter _adapter;
		RecycledViewPool _pool;

		public RecyclerView(Context context) : base(context) { }
		public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RecyclerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal LayoutManager Layout { get; private set; }
		internal int ScrollPosition { get; private set; }
		internal ItemAnimator Animator { get; private set; }
		internal int ItemViewCacheSize { get; private set; }
		public virtual bool HasFixedSize { get; set; }
		public virtual int ItemDecorationCount => _decorations.Count;

		public virtual void SetAdapter(Adapter adapter)
		{
			_adapter?.Detach(this);
			_adapter = adapter;
			_adapter?.Attach(this);
			DataSetChanged();
		}

		public virtual void SetLayoutManager(LayoutManager layout) { Layout = layout; if (layout != null) layout.Owner = this; }
		public virtual void SetItemAnimator(ItemAnimator animator) => Animator = animator;
		public virtual void SetItemViewCacheSize(int size) => ItemViewCacheSize = size;
		public virtual RecycledViewPool GetRecycledViewPool() => _pool ??= new RecycledViewPool();
		public virtual void SetRecycledViewPool(RecycledViewPool pool) => _pool = pool;
		public virtual void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);
		public virtual void RemoveItemDecorationAt(int index) => _decorations.RemoveAt(index);
		public virtual void ScrollToPosition(int position) { ScrollPosition = position; ScheduleLayout(); }
		public virtual void SmoothScrollToPosition(int position) { ScrollPosition = position; ScheduleLayout(); }

		/// <summary>Null for a position that has no row, or while the whole list waits to be rebound.</summary>
		public virtual ViewHolder FindViewHolderForAdapterPosition(int position) =>
			_invalid ? null : _holders.FirstOrDefault(h => h.AdapterPosition == position);

		public virtual int GetChildAdapterPosition(View child) =>
			_holders.FirstOrDefault(h => h.ItemView == child)?.AdapterPosition ?? NoPosition;

		internal void DataSetChanged() { _pending.Clear(); _invalid = true; ScheduleLayout(); }
		/// <summary>As on Android, positions that have no row (such as -1) are passed over.</summary>
		internal void ItemRangeChanged(int start, int count) => Enqueue(() => { for (int i = Math.Max(0, start); i < start + count && i < _holders.Count; i++) Rebind(i); });
		internal void ItemRangeInserted(int start, int count) => Enqueue(() =>
		{
			for (int i = 0; i < count; i++) _holders.Insert(Math.Min(start + i, _holders.Count), null);
			Renumber();
			for (int i = start; i < start + count && i < _holders.Count; i++) Rebind(i);
		});
		internal void ItemRangeRemoved(int start, int count) => Enqueue(() =>
		{
			for (int i = 0; i < count && start < _holders.Count; i++) { Recycle(_holders[start]); _holders.RemoveAt(start); }
			Renumber();
		});
		internal void ItemMoved(int from, int to) => Enqueue(() =>
		{
			if (from >= _holders.Count || to >= _holders.Count) return;
			var holder = _holders[from];
			_holders.RemoveAt(from);
			_holders.Insert(to, holder);
			Renumber();
		});

		/// <summary>Asks for a layout pass (a LayoutManager's RequestLayout comes here).</summary>
		internal void RequestLayoutPass() => ScheduleLayout();

		void Enqueue(Action change) { if (!_invalid) _pending.Add(change); ScheduleLayout(); }

		void ScheduleLayout()
		{
			if (_layoutPosted) return;
			_layoutPosted = true;
			Looper.MainLooper.Post(LayoutPass);
		}

		void LayoutPass()
		{
			_layoutPosted = false;
			if (_adapter == null) { _holders.ForEach(Recycle); _holders.Clear(); _pending.Clear(); _invalid = false; SyncChildren(); return; }
			if (_invalid)
			{
				_invalid = false;
				_pending.Clear();
				int count = _adapter.ItemCount;
				while (_holders.Count > count) { Recycle(_holders[_holders.Count - 1]); _holders.RemoveAt(_holders.Count - 1); }
				while (_holders.Count < count) _holders.Add(null);
				for (int i = 0; i < count; i++) Rebind(i);
			}
			else
			{
				var changes = _pending.ToList();
				_pending.Clear();
				changes.ForEach(change => change());
			}
			SyncChildren();
			DispatchOnScrolled();
		}

		/// <summary>
		/// As Android's dispatchOnScrolled(0, 0) after a layout that changed the rows in view (the
		/// row scrolled to, or the number of rows): the scroll-change listeners hear of it.
		/// </summary>
		void DispatchOnScrolled()
		{
			var shown = _holders.Count == 0 ? (NoPosition, 0) : (Math.Min(Math.Max(0, ScrollPosition), _holders.Count - 1), _holders.Count);
			if (shown == _shown) return;
			_shown = shown;
			OnScrollChanged(0, 0, 0, 0);
		}

		/// <summary>Binds position i, keeping its holder when the view type still matches.</summary>
		void Rebind(int i)
		{
			int type = _adapter.GetItemViewType(i);
			var holder = _holders[i];
			if (holder == null || holder.ItemViewType != type)
			{
				if (holder != null) Recycle(holder);
				holder = _adapter.OnCreateViewHolder(this, type) ?? throw new InvalidOperationException("OnCreateViewHolder returned null");
				holder.ItemViewType = type;
				holder.Owner = this;
				_holders[i] = holder;
			}
			holder.AdapterPosition = i;
			_adapter.OnBindViewHolder(holder, i);
		}

		void Renumber() { for (int i = 0; i < _holders.Count; i++) if (_holders[i] != null) _holders[i].AdapterPosition = i; }

		void Recycle(ViewHolder holder)
		{
			if (holder == null) return;
			if (holder.ItemView.Parent == this)
			{
				RemoveView(holder.ItemView);
				_adapter?.OnViewDetachedFromWindow(holder);
			}
			holder.AdapterPosition = NoPosition;
			_adapter?.OnViewRecycled(holder);
		}

		/// <summary>Makes the children the rows' item views, in position order; newly shown rows are attached.</summary>
		void SyncChildren()
		{
			var views = _holders.Where(h => h != null).ToList();
			foreach (var child in Children.ToList()) if (!views.Any(h => h.ItemView == child)) RemoveView(child);
			for (int i = 0; i < views.Count; i++)
			{
				var view = views[i].ItemView;
				if (view.Parent == this && GetChildAt(i) == view) continue;
				bool attached = view.Parent == this;
				if (attached) RemoveView(view);
				else (view.Parent as ViewGroup)?.RemoveView(view);
				AddView(view, i);
				if (!attached) _adapter?.OnViewAttachedToWindow(views[i]);
			}
		}

		public abstract class Adapter : Java.Lang.Object
		{
			readonly List<RecyclerView> _views = new List<RecyclerView>();
			internal void Attach(RecyclerView view) => _views.Add(view);
			internal void Detach(RecyclerView view) => _views.Remove(view);

			public abstract int ItemCount { get; }
			public virtual bool HasStableIds { get; set; }
			public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder(ViewHolder holder, int position);
			public virtual long GetItemId(int position) => NoPosition;
			public virtual int GetItemViewType(int position) => 0;
			public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
			public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }
			public virtual void OnViewRecycled(Java.Lang.Object holder) { }

			public void NotifyDataSetChanged() => _views.ForEach(v => v.DataSetChanged());
			public void NotifyItemChanged(int position) => NotifyItemRangeChanged(position, 1);
			public void NotifyItemRangeChanged(int positionStart, int itemCount) => _views.ForEach(v => v.ItemRangeChanged(positionStart, itemCount));
			public void NotifyItemInserted(int position) => NotifyItemRangeInserted(position, 1);
			public void NotifyItemRangeInserted(int positionStart, int itemCount) => _views.ForEach(v => v.ItemRangeInserted(positionStart, itemCount));
			public void NotifyItemRemoved(int position) => NotifyItemRangeRemoved(position, 1);
			public void NotifyItemRangeRemoved(int positionStart, int itemCount) => _views.ForEach(v => v.ItemRangeRemoved(positionStart, itemCount));
			public void NotifyItemMoved(int fromPosition, int toPosition) => _views.ForEach(v => v.ItemMoved(fromPosition, toPosition));
		}

		public abstract class ViewHolder : Java.Lang.Object
		{
			public ViewHolder(View itemView) { ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView)); }
			public ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
			public View ItemView { get; set; }
			/// <summary>The row's position, or NoPosition (-1) while the holder is not bound.</summary>
			public int AdapterPosition { get; internal set; } = NoPosition;
			public int ItemViewType { get; internal set; }
			internal RecyclerView Owner { get; set; }
		}

		public abstract class LayoutManager : Java.Lang.Object
		{
			internal RecyclerView Owner { get; set; }
			public virtual int GetPosition(View view) => Owner?.GetChildAdapterPosition(view) ?? NoPosition;
			public virtual void RequestLayout() => Owner?.RequestLayoutPass();
			public virtual void ScrollToPosition(int position) => Owner?.ScrollToPosition(position);
		}

		public abstract class ItemDecoration : Java.Lang.Object
		{
			public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }
		}

		public abstract class ItemAnimator : Java.Lang.Object { }

		public class RecycledViewPool : Java.Lang.Object { }

		public class State : Java.Lang.Object { internal State() { } }
	}

	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;
		public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
		public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
		public virtual int Orientation { get; set; }
		internal bool ReverseLayout { get; }
		public virtual bool RecycleChildrenOnDetach { get; set; }
	}

	public class GridLayoutManager : LinearLayoutManager
	{
		public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
		public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }
		public virtual int SpanCount { get; set; }
	}

	public class DefaultItemAnimator : RecyclerView.ItemAnimator { }

	public abstract class SnapHelper : Java.Lang.Object
	{
		internal RecyclerView Owner { get; private set; }
		public virtual void AttachToRecyclerView(RecyclerView recyclerView) => Owner = recyclerView;
		public abstract View FindSnapView(RecyclerView.LayoutManager layoutManager);
	}

	/// <summary>Snaps one row at a time: the row in view is the one last scrolled to.</summary>
	public class PagerSnapHelper : SnapHelper
	{
		public override View FindSnapView(RecyclerView.LayoutManager layoutManager)
		{
			var view = layoutManager?.Owner ?? Owner;
			return view?.FindViewHolderForAdapterPosition(Math.Max(0, view.ScrollPosition))?.ItemView;
		}
	}
}
