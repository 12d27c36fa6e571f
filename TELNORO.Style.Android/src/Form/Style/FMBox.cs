/*
 * Presents a titled, bordered group of form items as one entry of a form list, with the children
 * shown side by side in their own nested RecyclerView. FMBox wraps a FormCollection. List
 * operations and validation are forwarded to it, and its change events are re-raised through
 * FMBox; collection changes become view-change notices that carry the action name and indexes.
 * When the outer list binds the box, OnBindViewHolder gives the nested UIBoxViewHolder delegates
 * that answer count, ids, view types, holder creation and binding from the box's items, then lays
 * the holder out and refreshes it. The width is split evenly between children, and size changes
 * are pushed down to each child holder that is laid out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Collections.Specialized;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android.UIKit;
using Android;
using TELNORO.Common.Utilities;
using Android.Service.QuickSettings;
using AndroidX.Core.App;
using AlertDialog = Android.App.AlertDialog;


namespace TELNORO.Style.Android.Form.Style
{
    public class FMBox : FMCollection<FMData>
    {
        #region Constant
        /// <summary>
        /// Backing store for every child item; all list members and both public change events go
        /// straight through to it.
        /// </summary>
        private FormCollection _FormCollection;
        #endregion

        #region Event Handler
        /// <summary>
        /// Subscriptions are attached to the inner collection itself, so outside handlers get its
        /// events directly rather than re-raised by FMBox.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add => _FormCollection.CollectionChanged += value;
            remove => _FormCollection.CollectionChanged -= value;
        }

        public override event NotifyCollectionChangedEventHandler FormCollectionChanged
        {
            add => _FormCollection.FormCollectionChanged += value;
            remove => _FormCollection.FormCollectionChanged -= value;
        }
        #endregion

        #region FormControl Property
        public string TitleText { get; set; }
        #endregion

        #region Form Property
        public override FMData this[int index]
        {
            get => _FormCollection[index];
            set => _FormCollection[index] = value;
        }

        public override int Count => _FormCollection.Count;

        public override bool IsReadOnly => false;

        public override FormStyle FormStyle => FormStyle.Grouping;

        /// <summary>
        /// Returned as this box's view type. OnCreateViewHolderDelegate picks a child's factory by
        /// comparing these ids, so item kinds that build different holders need different ids.
        /// </summary>
        protected internal override int ViewTypeId => 71;

        protected internal override Type ViewType => typeof(UIBoxViewHolder);
        #endregion

        #region Constructor
        /// <summary>
        /// Hooks the inner collection's events before any item can be added, so every later change
        /// is re-raised by the box.
        /// </summary>
        public FMBox(string title) : base()
        {
            _FormCollection = new FormCollection();
            _FormCollection.CollectionChanged += _FormCollection_CollectionChanged;
            _FormCollection.ValueChanged += _FormCollection_ValueChanged;
            _FormCollection.ValidateChanged += _FormCollection_ValidateChanged;
            _FormCollection.ActionInvoked += _FormCollection_ActionInvoked1;
            _FormCollection.ViewChanged += _FormCollection_ViewChanged;
            TitleText = title;
        }
        #endregion

        #region Method
        public override bool Validate()
        {
            return _FormCollection.Validate();
        }
        #endregion

        #region Method: Form
        public override void Add(FMData item)
        {
            _FormCollection.Add(item);
        }

        public override void Clear()
        {
            _FormCollection.Clear();
        }

        public override bool Contains(FMData item)
        {
            return _FormCollection.Contains(item);
        }

        public override void CopyTo(FMData[] array, int array_index)
        {
            _FormCollection.CopyTo(array, array_index);
        }

        public override int IndexOf(FMData item)
        {
            return _FormCollection.IndexOf(item);
        }

        public override void Insert(int index, FMData item)
        {
            _FormCollection.Insert(index, item);
        }

        public override bool Remove(FMData item)
        {
            return _FormCollection.Remove(item);
        }

        public override void RemoveAt(int index)
        {
            _FormCollection.RemoveAt(index);
        }

        public override IEnumerator<FMData> GetEnumerator()
        {
            return _FormCollection.GetEnumerator();
        }

        protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
        {
            var holder = new UIBoxViewHolder(view);
            return holder;
        }

        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormCollectionViewHolder view, global::Android.Util.Size size, UIPadding margin)
        {
            var holder = view as UIBoxViewHolder;

            // Init
            holder.ItemCountDelegate = new UIRecyclerViewAdapterItemCountDelegate(ItemCountDelegate);
            // These method groups are called by the nested adapter at call time, so a recycled
            // holder rebound to another box reads that box's items.
            holder.GetItemIdDelegate = new UIRecyclerViewAdapterGetItemIdDelegate(GetItemIdDelegate);
            holder.GetItemViewTypeDelegate = new UIRecyclerViewAdapterGetItemViewTypeDelegate(GetItemViewTypeDelegate);
            holder.OnCreateViewHolderDelegate = OnCreateViewHolderDelegate;
            holder.OnViewHolderBindingDelegate = OnViewHolderBindingDelegate;
            holder.TitleLabel = TitleText;
            // UpdateLayout runs before NotifyDataSetChanged so the nested rows rebind with the new
            // width and spacing, which ChildWidth reads during binding.
            holder.UpdateLayout(form_view, size.Width, margin);
            holder.NotifyDataSetChanged();
        }

        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormCollectionViewHolder view, FormViewContext context)
        {
            // When the context is this box itself, the outer list is told to reload the whole box.
            if (context == this)
                return true;

            // Otherwise the context's next entry is taken as a child item. Only that child's
            // nested row is refreshed, and only when it has no laid-out holder or asks for a
            // reload; returning false keeps the outer list from rebinding the box.
            var data_context = context.Next();
            var index = IndexOf(data_context);
            var form_view_holder = view[index];

            if (form_view_holder == null || (form_view_holder != null && data_context.ShouldReloadViewHolder(form_view, form_view_holder, context)))
                view.NotifyItemChanged(index);

            return false;
        }
        #endregion

        #region Event handler
        private void _FormCollection_ValidateChanged(FormCollection collection, FMData data)
        {
            InvokeValidateChanged(data);
        }

        private void _FormCollection_ViewChanged(FormViewContext context)
        {
            // Adds this box to the context before passing it up, so the chain leads from the box
            // to the child; ShouldReloadViewHolder reads such a chain with Next.
            InvokeViewChanged(context.Add(this));
        }

        private void _FormCollection_ValueChanged(FormCollection collection, FormValueContext context)
        {
            InvokeValueChanged(context);
        }

        private void _FormCollection_ActionInvoked1(FormCollection collection, FormActionContext context)
        {
            InvokeAction(context);
        }

        /// <summary>
        /// Each collection change becomes a system view-change notice named after the action: Add
        /// and Replace carry the new start index, Remove the old one, Move both, and Reset none.
        /// </summary>
        private void _FormCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised after data has been inserted from collection.
            if (e.Action == NotifyCollectionChangedAction.Add)
                InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Add), e.NewStartingIndex);

            // Raised after data has been removed from collection.
            else if (e.Action == NotifyCollectionChangedAction.Remove)
                InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Remove), e.OldStartingIndex);

            // Raised after data has been replace from collection.
            else if (e.Action == NotifyCollectionChangedAction.Replace)
                InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Replace), e.NewStartingIndex);

            // Raised after data has been moved from collection.
            else if (e.Action == NotifyCollectionChangedAction.Move)
                InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Move), e.OldStartingIndex, e.NewStartingIndex);

            // Raised after data has been reset from collection.
            else if (e.Action == NotifyCollectionChangedAction.Reset)
                InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Reset), Array.Empty<object>());
        }
        #endregion

        #region Event Handler ViewHolder delegate
        /// <summary>
        /// Count, id and view-type answers are read live from the box's items, so they follow
        /// insertions and removals without any cache.
        /// </summary>
        private int ItemCountDelegate()
        {
            return Count;
        }

        private long GetItemIdDelegate(int position)
        {
            // FixedId serves as the stable id that the nested adapter needs, because it sets
            // HasStableIds.
            return this[position].FixedId;
        }

        private int GetItemViewTypeDelegate(int position)
        {
            return this[position].ViewTypeId;
        }

        private RecyclerView.ViewHolder OnCreateViewHolderDelegate(RecyclerView view, int view_type)
        {
            // The first child with the requested view type builds the holder; First throws
            // InvalidOperationException when no child has that type.
            return this.First(x => x.ViewTypeId == view_type)
                .OnCreateViewHolder(view, view_type);
        }

        private void OnViewHolderBindingDelegate(UIBoxViewHolder parent_view, UIFormDataViewHolder view, int position)
        {
            // Each child is bound with ChildWidth as its width, height 0 and no padding. Its item
            // view is then set 70 pixels narrower than ChildWidth and as tall as its measured
            // content: ChildWidth 320 gives an item width of 250.
            var child_width = parent_view.ChildWidth;
            view.SetPadding(UIPadding.Empty);
            this[position].OnBindViewHolder(parent_view.FormView, parent_view.ParentView, view, new global::Android.Util.Size(child_width, 0), UIPadding.Empty);
            view.ItemView.LayoutParameters.Width = child_width - 70;
            view.ItemView.LayoutParameters.Height = view.Measure().Height;
        }
        #endregion

        #region ViewHolder
        public class UIBoxViewHolder : UIFormCollectionViewHolder
        {
            #region Required Constraint
            /// <summary>
            /// Converted from dp to pixels once; PaddingBottom is applied below the nested list in
            /// InitConstraint.
            /// </summary>
            public static readonly int PaddingBottom = 10.ToDp();
            public static readonly int PaddingLeft = 15.ToDp();
            public static readonly int PaddingRight = 20.ToDp();
            public static readonly int PaddingTop = 5;
            #endregion

            #region Constraint
            public int CornerRadius = 3.ToDp();

            /// <summary>
            /// Nested list that holds the child item views; it sits inside MainView, which carries
            /// the rounded border.
            /// </summary>
            private RecyclerView _FormRV;
            private ConstraintLayout MainView;

            private UITextLabel _TitleLabel;
            private LinearLayoutManager _FormLayout;
            private UIRecyclerViewAdapter _FormAdapter;
            private UIVerticalSpacingItemDecorator _FormVerticalDecorator;
            private UIHorizontalSpacingItemDecorator _FormHorizontalDecorator;
            #endregion

            #region Event Handler
            public virtual UIRecyclerViewAdapterItemCountDelegate ItemCountDelegate { get; set; }
            public virtual UIRecyclerViewAdapterGetItemIdDelegate GetItemIdDelegate { get; set; }
            public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }
            public virtual Func<RecyclerView, int, RecyclerView.ViewHolder> OnCreateViewHolderDelegate { get; set; }
            public virtual Action<UIBoxViewHolder, UIFormDataViewHolder, int> OnViewHolderBindingDelegate { get; set; }
            #endregion

            #region Form Property
            public ViewGroup ParentView => _FormRV;
            public UIFormRecyclerView FormView { get; protected set; }
            public virtual int Width { get; protected set; }

            public virtual bool IsVertical => _FormLayout.Orientation == LinearLayoutManager.Vertical;
            public virtual int Spacing
            {
                get
                {
                    if (IsVertical)
                        return _FormVerticalDecorator.Spacing;
                    else
                        return _FormHorizontalDecorator.Spacing;
                }
            }

            public virtual int ChildWidth
            {
                get
                {
                    // In horizontal layout, the width left after four spacings is shared evenly,
                    // and integer division drops the remainder: Width 1000, Spacing 10 and 3
                    // children give (1000 - 40) / 3 = 320. With no children, or in vertical
                    // layout, each child gets the full Width.
                    var count = Count;
                    if (!IsVertical && count > 0)
                        return (Width - (Spacing * 4)) / count;
                    else
                        return Width;
                }
            }
            #endregion

            #region FormControl Property
            public string TitleLabel
            {
                get => _TitleLabel.Text;
                set => _TitleLabel.Text = value;
            }
            #endregion

            #region Property ViewHolder
            /// <summary>
            /// Reads the count through the delegate that FMBox.OnBindViewHolder sets, so reading it
            /// throws while that delegate is still null.
            /// </summary>
            public override int Count => ItemCountDelegate.Invoke();
            /// <summary>
            /// Null for positions the nested list has not laid out, so callers and the enumerator
            /// can meet null entries.
            /// </summary>
            public override UIFormDataViewHolder this[int index] => _FormRV.FindViewHolderForAdapterPosition(index) as UIFormDataViewHolder;
            #endregion

            #region Constructor
            public UIBoxViewHolder(RecyclerView view) : base(view)
            {
                // Shares the outer list's recycled view pool so that child holders can be reused
                // across boxes; this line needs _FormRV, which InitLayout creates.
                _FormRV.SetRecycledViewPool(view.GetRecycledViewPool());
            }
            #endregion

            #region Init
            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                // Init
                _FormRV = new RecyclerView(context);
                _FormAdapter = new UIRecyclerViewAdapter();
                MainView = new ConstraintLayout(context);
                _FormLayout = new LinearLayoutManager(context);

                _TitleLabel = new UITextLabel(context);

                // Both decorators start with zero spacing; UpdateLayout sets the real spacing from
                // the form view.
                _FormVerticalDecorator = new UIVerticalSpacingItemDecorator(0);
                _FormHorizontalDecorator = new UIHorizontalSpacingItemDecorator(0);

                // Layout
                view.SetWidthMatchParentHeightWrapContent();
                UIThemeFont.FontDefaultBold(_TitleLabel, 14);
                _TitleLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());
                MainView.SetBackgroundColor(Color.Transparent);
                MainView.SetDpPaddingX(16);
                MainView.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CornerRadius, 2, 
                    UITheme.Color.EditText.Textbox.Border, Color.Transparent);

                // Config
                _FormAdapter.HasStableIds = true;
                // The stable ids enabled above depend on GetItemIdDelegate returning each child's
                // FixedId.
                _FormRV.SetLayoutManager(_FormLayout);
                _FormRV.SetItemAnimator(new DefaultItemAnimator());
                _FormRV.SetAdapter(_FormAdapter);
                _FormRV.SetItemViewCacheSize(20);
                // The nested list shows no scroll bars, cannot take focus and does not split touch
                // events between children.
                _FormRV.VerticalScrollBarEnabled = _FormRV.HorizontalScrollBarEnabled =
                    _FormRV.Focusable = _FormRV.FocusableInTouchMode = _FormRV.MotionEventSplittingEnabled = false;
                _FormRV.HasFixedSize = true;

                MainView.AddView(_FormRV);
                view.AddView(_TitleLabel, MainView);
            }

            protected override void InitConstraint()
            {
                // Fixed ids give the constraint helpers below views to refer to.
                ItemView.Id = 100;
                _TitleLabel.Id = 101;
                MainView.Id = 102;
                _FormRV.Id = 103;

                // MainView
                _FormRV.SetWidthMatchParentHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .BottomToBottom(MainView)
                    .LeftToLeft(MainView)
                    .RightToRight(MainView);
                _FormRV.SetPadding(0, 0, 0, PaddingBottom);

                _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0)
                    .TopToTop(ItemView)
                    .LeftToLeft(ItemView)
                    .RightToRight(ItemView);

                MainView.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0)
                    .TopToBottom(_TitleLabel)
                    .LeftToLeft(ItemView)
                    .RightToRight(ItemView);
                MainView.SetMarginTop(16.ToDp());
            }

            protected override void InitEvent()
            {
                // Each adapter delegate is a lambda that reads the holder's delegate property when
                // called. The delegates that FMBox assigns at bind time, after construction,
                // therefore take effect without rewiring the adapter.
                _FormAdapter.ItemCountDelegate = new UIRecyclerViewAdapterItemCountDelegate(() => { return ItemCountDelegate.Invoke(); });
                _FormAdapter.GetItemIdDelegate = new UIRecyclerViewAdapterGetItemIdDelegate((p) => { return GetItemIdDelegate.Invoke(p); });
                _FormAdapter.GetItemViewTypeDelegate = new UIRecyclerViewAdapterGetItemViewTypeDelegate((p) => { return GetItemViewTypeDelegate.Invoke(p); });
                // The adapter's parent argument is ignored and _FormRV is passed instead.
                _FormAdapter.OnCreateViewHolderDelegate = new UIRecyclerViewAdapterOnCreateViewHolderDelegate((v, t) => { return OnCreateViewHolderDelegate.Invoke(_FormRV, t); });
                _FormAdapter.OnViewHolderBinding += _FormAdapter_OnViewHolderBinding;
            }

            private void _FormAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
            {
                var holder = view as UIFormDataViewHolder;
                OnViewHolderBindingDelegate.Invoke(this, holder, position);
            }
            #endregion

            #region MyRegion
            protected internal override bool ShouldReloadViewHolderFromSizeChanged(UIFormRecyclerView form_view, ViewGroup parent_view, global::Android.Util.Size size,
                global::Android.Util.Size old_size, UIPadding margin)
            {
                // Recomputes the width from the new size first, so ChildWidth below reflects it.
                UpdateLayout(form_view, size.Width, margin);

                var holder_count = Count;
                var child_width = ChildWidth;

                // Laid-out children are resized and marked changed only if they ask for a reload;
                // the current size of the nested list is passed as their old size. Positions
                // without a holder are always marked changed so they bind at the new width later.
                for (int i = 0; i < holder_count; i++)
                {
                    var holder = this[i];

                    if (holder != null)
                    {
                        holder.SetPadding(UIPadding.Empty);
                        if (holder.ShouldReloadViewHolderFromSizeChanged(form_view, ParentView,
                            new global::Android.Util.Size(child_width, 0), new global::Android.Util.Size(ParentView.Width, ParentView.Height), UIPadding.Empty))
                                _FormAdapter.NotifyItemChanged(i);

                        holder.ItemView.LayoutParameters.Width = child_width;
                        holder.ItemView.LayoutParameters.Height = holder.Measure().Height;
                    }
                    else
                        _FormAdapter.NotifyItemChanged(i);
                }

                // False tells the caller the box has handled the resize itself.
                return false;
            }

            public override void NotifyItemInserted(int position)
            {
                // Each notification is forwarded to the nested adapter, and a layout pass is then
                // requested from the layout manager.
                _FormAdapter.NotifyItemInserted(position);
                _FormLayout.RequestLayout();
            }

            public override void NotifyItemRemoved(int position)
            {
                _FormAdapter.NotifyItemRemoved(position);
                _FormLayout.RequestLayout();
            }

            public override void NotifyItemChanged(int position)
            {
                _FormAdapter.NotifyItemChanged(position);
                _FormLayout.RequestLayout();
            }

            public override void NotifyItemMoved(int from_position, int to_position)
            {
                _FormAdapter.NotifyItemMoved(from_position, to_position);
                _FormLayout.RequestLayout();
            }

            public override void NotifyDataSetChanged()
            {
                _FormAdapter.NotifyDataSetChanged();
                _FormLayout.RequestLayout();
            }

            public override IEnumerator<UIFormDataViewHolder> GetEnumerator()
            {
                // Positions that are not laid out yield null.
                var count = Count;
                for (int i = 0; i < count; i++)
                    yield return this[i];
            }

            public virtual void UpdateLayout(UIFormRecyclerView view, int width, UIPadding margin)
            {
                FormView = view;
                // Margins are taken off the given width: 1080 with 16 left and 16 right gives a
                // Width of 1048.
                Width = width - margin.Left - margin.Right;

                // The count is read before removal and index 0 is removed that many times, because
                // indexes shift after each removal. This clears every decoration, so repeated
                // binds never stack spacing decorators.
                var decoration_count = _FormRV.ItemDecorationCount;
                _FormVerticalDecorator.Spacing = view.ItemSpacingY;
                _FormHorizontalDecorator.Spacing = view.ItemSpacingX;

                for (int i = 0; i < decoration_count; i++)
                    _FormRV.RemoveItemDecorationAt(0);
                _FormRV.AddItemDecoration(_FormHorizontalDecorator);

                // Orientation is always set to horizontal here, so after any UpdateLayout
                // IsVertical is false, Spacing returns ItemSpacingX and children sit side by side.
                _FormLayout.Orientation = LinearLayoutManager.Horizontal;
            }
            #endregion
        }
        #endregion
    }
}
