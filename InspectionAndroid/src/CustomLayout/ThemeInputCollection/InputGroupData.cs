/*
 * Models a row of several inputs that are shown side by side inside a nested RecyclerView, which
 * is hosted in one row of the outer list. Events from the inner collection are raised again as
 * this item's own notifications. A structural change becomes a full rebind, signalled by a null
 * property name. A child's view change becomes a "position:property" string, and a child's input
 * change is passed on together with that child. A full bind wires the nested holder's delegates to
 * this group's children, while an encoded bind updates only the child it names. Enabled reads true
 * only if every child is enabled, and setting it pushes the value to each child.
 */
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class InputGroupData : InputData, IReadOnlyList<InputData>
    {
        /// <summary>
        /// The group's children. Its events are subscribed in the constructor, which is how changes
        /// to the children surface on the group.
        /// </summary>
        private InputCollection _Collection = new InputCollection();

        public virtual InputData this[int index]
        {
            get => _Collection[index];
        }

        public virtual int Count => _Collection.Count;

        public override bool Enabled
        {
            get
            {
                // All returns true on an empty sequence, so a group with no children reports
                // Enabled as true.
                return _Collection.All(x => x.Enabled);
            }
            set
            {
                SetEnabled(value);
            }
        }

        /// <summary>
        /// Outer adapters create holders by taking the first item whose type id matches, so every
        /// group shares type 0 and any group may end up creating another group's holder.
        /// </summary>
        public override int ItemTypeId => 0;

        public InputGroupData()
        {
            _Collection.CollectionChanged += Collection_CollectionChanged;
            _Collection.ViewPropertyChanged += Collection_ViewPropertyChanged;
            _Collection.InputPropertyChanged += Collection_InputPropertyChanged;
        }

        public virtual void Add(InputData item)
        {
            _Collection.Add(item);
        }

        public virtual void Remove(InputData item)
        {
            _Collection.Remove(item);
        }

        public override UIInputViewHolder OnCreateViewHolder(Android.Views.ViewGroup view)
        {
            // The parent must be a RecyclerView, because the holder shares that RecyclerView's
            // recycled view pool. Count only sets the initial span count.
            return new UIInputGroupViewHolder((AndroidX.RecyclerView.Widget.RecyclerView)view, Count);
        }

        public override void OnViewHolderBinding(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, string? property_name)
        {
            var holder = (UIInputGroupViewHolder)view;

            if (property_name == null)
            {
                // These delegates close over this group's own children, so a holder that is
                // recycled and rebound to another group picks up that group's content.
                holder.GetItemViewTypeDelegate = (p =>
                {
                    return _Collection[p].ItemTypeId;
                });

                holder.OnCreateViewHolderDelegate = ((v, t) =>
                {
                    return _Collection.First(x => x.ItemTypeId == t)
                                      .OnCreateViewHolder(v);
                });

                holder.OnViewHolderBindingDelegate = UIInputGroupViewHolder_OnViewHolderBindingDelegate;
                // Resets the span count on each full bind, because the holder may have been
                // created or last bound for a group with a different number of children.
                holder.Count = Count;

                return;
            }

            // Decodes the string built by Collection_ViewPropertyChanged. For example, "2:Text"
            // gives position 2 and property "Text".
            var properties = property_name.Split(':');
            var position = int.Parse(properties[0]);
            var viewHolder = holder[position];

            if (viewHolder != null)
            {
                _Collection[position].OnViewHolderBinding(viewHolder, properties[1]);
            }
            else
            {
                // The child has no live holder at that position, so the nested adapter is asked to
                // rebind it when it next appears.
                holder.NotifyItemChanged(position);
            }
        }

        private void UIInputGroupViewHolder_OnViewHolderBindingDelegate(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, int position)
        {
            var holder = (UIInputViewHolder)view;

            _Collection[position].OnViewHolderBinding(holder, null);
            // The outer list pads the group's own holder, so the children are laid out with zero
            // padding inside it.
            holder.SetPadding(0, 0, 0, 0);
        }

        private void Collection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnViewPropertyChanged(null);
        }

        private void Collection_ViewPropertyChanged(object sender, InputData item, int position, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // For example, a "Value" change on the child at position 1 becomes "1:Value", which
            // OnViewHolderBinding decodes later.
            OnViewPropertyChanged($"{position}:{e.PropertyName}");
        }

        private void Collection_InputPropertyChanged(object sender, InputData item, int position, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Passes on the child item rather than the group, so listeners see which input
            // actually changed.
            OnInputPropertyChanged(item, e.PropertyName);
        }

        private void SetEnabled(bool value)
        {
            using (var enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current;
                    item.Enabled = value;
                }
            }
        }

        public IEnumerator<InputData> GetEnumerator()
        {
            return _Collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Collection.GetEnumerator();
        }

        public class UIInputGroupViewHolder : UIInputViewHolder
        {
            /// <summary>
            /// Horizontal gap of 10dp, applied through the item decorator between side-by-side
            /// children.
            /// </summary>
            public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);

            private AndroidX.RecyclerView.Widget.RecyclerView _InputRV;
            private UIRecyclerViewAdapter _InputAdapter;
            private GridLayoutManager _InputLayoutManager;
            private int _Count;

            public virtual AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder this[int index]
            {
                // Returns null when no holder is currently laid out at that adapter position.
                get => _InputRV.FindViewHolderForAdapterPosition(index);
            }

            public virtual int Count
            {
                get => _Count;
                set => SetCount(value);
            }

            public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }
            public virtual UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }
            public virtual UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBindingDelegate { get; set; }

            public UIInputGroupViewHolder(AndroidX.RecyclerView.Widget.RecyclerView view, int count) : base(view.Context)
            {
                // _InputRV is assigned only in InitLayout, so this body expects InitLayout to have
                // run already. Sharing the outer pool lets child holders be reused across groups.
                _InputRV.SetRecycledViewPool(view.GetRecycledViewPool());
                // Orientation 1 is vertical, so a span count equal to the child count places all
                // children in a single row of equal columns. Math.Max keeps the span at least 1
                // when the group is empty, because GridLayoutManager rejects a span count of 0.
                _InputRV.SetLayoutManager(_InputLayoutManager = new GridLayoutManager(view.Context, Math.Max(1, _Count = count), 1, false)
                {
                    RecycleChildrenOnDetach = true
                });
            }

            protected override void InitLayout(Android.Content.Context context, AndroidX.ConstraintLayout.Widget.ConstraintLayout view)
            {
                _InputRV = new AndroidX.RecyclerView.Widget.RecyclerView(context);
                _InputAdapter = new UIRecyclerViewAdapter();

                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(Android.Graphics.Color.Transparent);

                _InputRV.SetItemAnimator(new DefaultItemAnimator());
                _InputRV.AddItemDecoration(new UIHorizontalSpacingItemDecorator(ItemSpacingX));
                _InputRV.SetAdapter(_InputAdapter);
                _InputRV.SetItemViewCacheSize(20);
                _InputRV.FocusableInTouchMode = _InputRV.Focusable = _InputRV.MotionEventSplittingEnabled = false;
                _InputRV.HasFixedSize = true;

                view.AddView(_InputRV);
            }

            protected override void InitConstraint()
            {
                // ConstraintLayout needs the child to have an id before the constraints below can
                // refer to it.
                _InputRV.Id = 101;
                _InputRV.SetHeightWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>(0)
                        .LeftToLeft(ItemView)
                        .TopToTop(ItemView)
                        .RightToRight(ItemView);
            }

            protected override void InitEvent()
            {
                // The adapter delegates read the holder's properties each time they run, so a
                // rebind can replace those properties without touching the adapter.
                _InputAdapter.ItemCountDelegate = (() =>
                {
                    return Count;
                });

                _InputAdapter.GetItemViewTypeDelegate = (p =>
                {
                    return GetItemViewTypeDelegate(p);
                });
                _InputAdapter.OnCreateViewHolderDelegate = ((v, t) =>
                {
                    return OnCreateViewHolderDelegate(v, t);
                });
                _InputAdapter.OnViewHolderBinding += ((v, p) =>
                {
                    OnViewHolderBindingDelegate(v, p);
                });
            }

            private void SetCount(int value)
            {
                // The span count and the item count move together, and the full refresh lays the
                // row out again with the new number of columns.
                _InputLayoutManager.SpanCount = Math.Max(1, _Count = value);
                _InputAdapter.NotifyDataSetChanged();
            }

            public override void OnViewAttachedToWindow()
            {
                // Refreshes the nested list whenever the holder is attached, so it shows the
                // current children even if they changed while it was detached.
                NotifyDataSetChanged();
            }

            public virtual void NotifyItemChanged(int position)
            {
                _InputAdapter.NotifyItemChanged(position);
            }

            public virtual void NotifyDataSetChanged()
            {
                _InputAdapter.NotifyDataSetChanged();
            }
        }
    }
}
