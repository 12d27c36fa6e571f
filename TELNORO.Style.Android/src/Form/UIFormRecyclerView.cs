/*
 * Shows a FormCollection as a vertical RecyclerView list whose adapter delegates read the count,
 * stable ids, view types and view holders straight from the collection. Binding gives each item
 * its holder, the list's current size and the padding, then sizes the row from the holder's
 * measured height. Assigning FormCollection moves the collection, view-change and method-invoked
 * subscriptions from the old collection to the new one. Collection changes become positional
 * adapter notifications, view changes rebind single rows, and validation events record that
 * validation ran and scroll to the topmost failed item. A width change re-pads and re-measures the
 * rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using AndroidX.ConstraintLayout.Widget;

using TELNORO.Common.Utilities;
using TELNORO.Style.Android.UIKit;

using Android.Framework.Core.Extension;

using Size = Android.Util.Size;
using Color = Android.Graphics.Color;

using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using UIRecyclerViewAdapter = Android.Framework.Core.UIKit.UIRecyclerViewAdapter;
using UIPadding = Android.Framework.Core.UIKit.UIPadding;
using UIColorState = Android.Framework.Core.UIKit.UIColorState;

namespace TELNORO.Style.Android.Form {
    public class UIFormRecyclerView : RecyclerView, IReadOnlyList<FMData.UIFormDataViewHolder> {

        /// <summary>
        /// Null means an empty list: Count returns 0, so the adapter reports no items.
        /// </summary>
        private FormCollection _FormCollection;

        /// <summary>
        /// Returns the holder attached at that position, or null when the row is off screen, so
        /// indexing and enumeration can yield nulls even though Count covers every item.
        /// </summary>
        public virtual FMData.UIFormDataViewHolder this[int index] => (FMData.UIFormDataViewHolder)FindViewHolderForAdapterPosition(index);

        public int Count => _FormCollection?.Count ?? 0;

        public virtual FormCollection FormCollection {

            get => _FormCollection;
            set {
                // Returning on the same instance keeps handlers from being added twice to one
                // collection.
                if (_FormCollection == value) {
                    return;
                }
                if (_FormCollection != null) {
                    _FormCollection.CollectionChanged -= FormCollection_CollectionChanged;
                    _FormCollection.MethodInvoked -= FormCollection_MethodInvoked;
                    _FormCollection.ViewChanged -= FormCollection_ViewChanged;
                }
                _FormCollection = value;
                if (value != null) {
                    // The flag is cleared only when a non-null collection is assigned; assigning
                    // null keeps its last value.
                    _ValidateInvoked = false;
                    value.CollectionChanged += FormCollection_CollectionChanged;
                    value.MethodInvoked += FormCollection_MethodInvoked;
                    value.ViewChanged += FormCollection_ViewChanged;
                }
                // A full rebind is needed because every position may now point at a different
                // item, or at none once the collection is null.
                _Adapter.NotifyDataSetChanged();
            }

        }

        /// <summary>
        /// Given to each holder on bind and on width change, so a new value reaches only rows bound
        /// or resized afterwards.
        /// </summary>
        public virtual UIPadding Padding { get; set; } = new UIPadding(AndroidUtilities.ToDp(25), 0, AndroidUtilities.ToDp(25), 0);

        public virtual int ItemSpacingX { get; set; } = AndroidUtilities.ToDp(10);

        private int _ItemSpacingY;
        public virtual int ItemSpacingY { 

            set {
                // The item decoration is created with 0 in the constructor, so spacing comes from
                // this setter.
                _ItemDecorator.Spacing = _ItemSpacingY = value;
            }

            get => _ItemSpacingY; 
        
        }

        public virtual int HorizontalMinWidth { get; set; } = AndroidUtilities.ToDp(400);

        /// <summary>
        /// Set when the collection reports a "Validating" invocation.
        /// </summary>
        private bool _ValidateInvoked;
        public virtual bool ValidateInvoked => _ValidateInvoked;

        public virtual bool AutoScrollToValidateFailedItem { get; set; } = true;

        private UIVerticalSpacingItemDecorator _ItemDecorator;

        private UIRecyclerViewAdapter _Adapter;

        public UIFormRecyclerView(Context context) : base(context) {

            _Adapter = new UIRecyclerViewAdapter();
            // RecyclerView rejects a change to stable ids once the adapter has observers, so this
            // must come before SetAdapter; GetItemId then relies on each item's FixedId being
            // unique.
            _Adapter.HasStableIds = true;

            this.SetBackgroundColor(UITheme.Color.Form.Background);

            SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(context)); /* Vertical 单行列表 */
            SetItemAnimator(new AndroidX.RecyclerView.Widget.DefaultItemAnimator());
            AddItemDecoration(_ItemDecorator = new UIVerticalSpacingItemDecorator(_ItemSpacingY));
            SetAdapter(_Adapter);

            // Keeps up to 20 off-screen rows bound before they go to the shared recycled pool.
            SetItemViewCacheSize(20);

            // The chained assignment sets all three to false.
            FocusableInTouchMode =
            MotionEventSplittingEnabled =
            Focusable = false;
            HasFixedSize = true;

            _Adapter.ItemCountDelegate = () => Count; //item个数
            _Adapter.GetItemIdDelegate = (p) => _FormCollection[p].FixedId; //itemId
            _Adapter.GetItemViewTypeDelegate = (p) => _FormCollection[p].ViewTypeId; //buildViewHolder
            // The first item with the requested view type creates the holder, so every item
            // sharing a ViewTypeId must accept that holder; First throws if no item has that type.
            _Adapter.OnCreateViewHolderDelegate = (v, t) => _FormCollection.First(x => x.ViewTypeId == t).OnCreateViewHolder(this, t); /* 必选实现，做为ViewHolder的唯一来源 */
            _Adapter.OnViewHolderBinding += Adapter_OnViewHolderBinding;

        }


        /// <summary>
        /// Padding is applied before the item binds so the item's measuring sees it; the row height
        /// then comes from the bound holder's measured height, which requires the item view to
        /// already have LayoutParameters.
        /// </summary>
        protected virtual void Adapter_OnViewHolderBinding(ViewHolder view, int position) {
            FMData.UIFormDataViewHolder holder = (FMData.UIFormDataViewHolder)view;
            holder.SetPadding(Padding);
            _FormCollection[position].OnBindViewHolder(this, this, holder, new Size(Width, Height), Padding);
            holder.ItemView.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
            holder.ItemView.LayoutParameters.Height = holder.Measure().Height;
        }

        protected virtual void FormCollection_ViewChanged(FormViewContext context) {
            FMData current = context.Current;
            int index = _FormCollection.IndexOf(current);
            ViewHolder viewHolder = FindViewHolderForAdapterPosition(index);
            // An off-screen row (null holder) is always notified; a visible row is notified only
            // when its holder class matches the item's ViewType and the item asks for a reload.
            if (viewHolder == null || viewHolder != null && viewHolder.GetType() == current.ViewType && current.ShouldReloadViewHolder(this, (FMData.UIFormDataViewHolder)viewHolder, context)) {
                _Adapter.NotifyItemChanged(index);
            }
        }

        protected override void OnSizeChanged(int width, int height, int old_width, int old_height) {
            base.OnSizeChanged(width, height, old_width, old_height);
            // The first sizing (old width 0) and height-only changes need no rework.
            if (old_width == 0 || width == old_width) {
                return;
            }
            for (int i = 0; i < _FormCollection.Count; ++i) {
                FMData.UIFormDataViewHolder holder = this[i];
                if (holder != null) {
                    holder.SetPadding(Padding);
                    if (holder.ShouldReloadViewHolderFromSizeChanged(this, this, new Size(width, height), new Size(old_width, old_height), Padding)) {
                        _Adapter.NotifyItemChanged(i);
                    }
                    holder.ItemView.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    holder.ItemView.LayoutParameters.Height = holder.Measure().Height;
                } else {
                    // Rows without an attached holder are notified so they rebind at the new
                    // width.
                    _Adapter.NotifyItemChanged(i);
                }
            }
        }

        protected virtual void FormCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            /* 目前就出现这几种类型 */
            if (e.Action == NotifyCollectionChangedAction.Replace) {
                // Only the starting index is passed on, e.g. an Add at index 3 becomes
                // NotifyItemInserted(3); Reset and any other action rebind everything.
                _Adapter.NotifyItemChanged(e.NewStartingIndex);
            } else if (e.Action == NotifyCollectionChangedAction.Remove) {
                _Adapter.NotifyItemRemoved(e.OldStartingIndex);
            } else if (e.Action == NotifyCollectionChangedAction.Add) {
                _Adapter.NotifyItemInserted(e.NewStartingIndex);
            } else if (e.Action == NotifyCollectionChangedAction.Move) {
                _Adapter.NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
            } else {
                _Adapter.NotifyDataSetChanged();
            }
        }

        protected virtual void FormCollection_MethodInvoked(object sender, MethodInvokedEventArgs e) {
            if (e.MethodName == "Validating") {
                _ValidateInvoked = true;
            } else if (e.MethodName == "Validate" && AutoScrollToValidateFailedItem) {
                // -1 means no item failed, so nothing scrolls.
                int index = _FormCollection.TopIndexOfValidateFailedItem;
                if (index != -1) {
                    SmoothScrollToPosition(index);
                }
            }
        }

        public IEnumerator<FMData.UIFormDataViewHolder> GetEnumerator() {
            // Count is read once, so the loop keeps its length even if the collection changes
            // while enumerating.
            int count = Count;
            for (int i = 0; i < count; ++i) {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

}
