/*
 * Wraps a FormCollection as one grouped card. Every list operation and the indexer are forwarded
 * to that inner collection, and its collection, value, action, view and property events are passed
 * on as the card's own notifications. Validate runs the validators given to the constructor
 * against Text. UICardViewHolder shows the card as an editable title, a prompt label and a nested
 * RecyclerView of the child items. OnBindViewHolder gives the holder delegates that read counts,
 * ids, view types and bindings from the inner collection. Edits and clicks in the holder flow back
 * through handlers into InvokeValueChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android.UIKit;
using View = Android.Views.View;

namespace TELNORO.Style.Android.Form.Style
{
	public class FMCardView : FMCollection<FMData>
    {
        /// <summary>
        /// Subscribing attaches the handler straight to the inner collection, so the card keeps no
        /// handler list of its own for these two events.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged { add => _FormCollection.CollectionChanged += value; remove => _FormCollection.CollectionChanged -= value; }
        public override event NotifyCollectionChangedEventHandler FormCollectionChanged { add => _FormCollection.FormCollectionChanged += value; remove => _FormCollection.FormCollectionChanged -= value; }
        public override FMData this[int index] { get => _FormCollection[index]; set => _FormCollection[index] = value; }
        public override int Count => _FormCollection.Count;
        public override bool IsReadOnly => false;
        public override FormStyle FormStyle => FormStyle.Grouping;
        /// <summary>
        /// The only store for the child items; every list member below reads or writes through it.
        /// </summary>
        private FormCollection _FormCollection;
        /// <summary>
        /// Backing field for Text. TextChanged writes it directly, so user edits skip the System
        /// notification that the Text setter raises.
        /// </summary>
        public string _Text;
        public string _PromptMessage;
        public bool _IsValidated;

        protected internal override int ViewTypeId => 61;
        protected internal override Type ViewType => _ViewType;
        public string Text
        {
            get => _Text;
            // The assignment inside the argument stores the value first and then raises a System
            // value change carrying the new text.
            set => InvokeValueChanged(FormAction.System, nameof(Text), _Text = value);
        }
        public virtual string PromptMessage => _PromptMessage;
        public virtual IFormValidatorListerner[] Listerner { get; }
        public override bool IsValidated
        {
            get => _IsValidated;
            protected set
            {
                // The old value is read before the assignment inside the parentheses runs, so the
                // event fires only on a real change: false to true fires, true to true does not.
                if (_IsValidated != (_IsValidated = value))
                    InvokeValidateChanged(this);
            }
        }

        public FMCardView(params IFormValidatorListerner[] listerner)
        {
            _FormCollection = new FormCollection();
            _FormCollection.CollectionChanged += _FormCollection_CollectionChanged;
            _FormCollection.ValueChanged += _FormCollection_ValueChanged;
            _FormCollection.ActionInvoked += _FormCollection_ActionInvoked;
            _FormCollection.ViewChanged += _FormCollection_ViewChanged;
            _FormCollection.INotifyPropertyChanged().PropertyChanged += FormCollection_PropertyChanged;
            // An empty params array becomes null, so Validate's null check also covers a card
            // built with no validators.
            Listerner = listerner.Length > 0 ? listerner : null;
            _PromptMessage = string.Empty;
        }
        private void _FormCollection_ActionInvoked(FormCollection collection, FormActionContext context)
        {
            InvokeAction(context);
        }

        public override bool Validate()
        {
            // With no validators the card counts as validated and Validate returns true.
            if (Listerner is null)
            {
                IsValidated = true;
                return true;
            }
            // Validators are asked in order and the first one that returns something other than
            // None decides. With three validators where the second fails, the third is never
            // asked.
            FormPromptMessage message = FormPromptMessage.None;
            foreach (var item in Listerner)
            {
                message = item.GetPromptMessage(this, nameof(Text));
                if (message != FormPromptMessage.None)
                    break;
            }
            _PromptMessage = message?.Message;
            // The card counts as validated only when every validator returned None.
            IsValidated = message == FormPromptMessage.None;
            // Raised on every call, pass or fail, so a cleared message also reaches the view.
            InvokeViewChanged(FormAction.System, nameof(PromptMessage), PromptMessage);
            return IsValidated;
        }
        /// <summary>
        /// Checks the child items through the inner collection, while Validate checks only this
        /// card's Text.
        /// </summary>
        public bool FormValidate()
        {
            return _FormCollection.Validate();
        }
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
            // The card uses its own holder type, so ViewType and the cast in OnBindViewHolder must
            // stay UICardViewHolder.
            return new UICardViewHolder(view);
        }
        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormCollectionViewHolder view, Size size, UIPadding margin)
        {
            // The delegates are method groups on this card, so the holder's nested adapter always
            // reads the current state of the inner collection rather than a snapshot.
            UICardViewHolder holder = view as UICardViewHolder;
            holder.ItemCountDelegate = ItemCountDelegate;
            holder.GetItemIdDelegate = GetItemIdDelegate;
            holder.GetItemViewTypeDelegate = GetItemViewTypeDelegate;
            holder.OnCreateViewHolderDelegate = OnCreateViewHolderDelegate;
            holder.OnViewHolderBindingDelegate = OnViewHolderBindingDelegate;
            // This is a plain assignment on each bind, like the other handlers.
            holder.TextChangedHandler = TextChanged;
            // Goes through the holder's Text setter, which detaches its change listener first, so
            // binding does not echo back as a user edit.
            holder.Text = Text;
            // Tapping the card or its signature button raises an Input value change named Insert
            // with the holder as its value. The card itself adds nothing to its items.
            holder.ItemClickHandler = p => InvokeValueChanged(FormAction.Input, nameof(FormCollection.Insert), holder);
            // Rebinds every nested item before UpdateLayout below sets the width and orientation
            // they will be measured against.
            holder.NotifyDataSetChanged();
            holder.Enabled = Enabled;
            holder.PromptMessage = PromptMessage;
            // The delete button raises an Input value change named Remove with the holder. The
            // card removes nothing itself.
            holder.DeleteClickHandler = p => InvokeValueChanged(FormAction.Input, nameof(FormCollection.Remove), holder);
            holder.UpdateLayout(form_view, size.Width, margin);
        }
        
        /// <summary>
        /// The position argument is ignored because a card has a single title field. Only an Input
        /// change is raised, since the Text setter is bypassed.
        /// </summary>
        protected virtual void TextChanged(int position, string value)
        {
            _Text = value;
            InvokeValueChanged(FormAction.Input, nameof(Text), _Text);
        }
        #region Ignore ...
        protected virtual void FormCollection_ValidateChanged(FormCollection collection, FMData data)
        {
            InvokeValidateChanged(data);
        }
        protected virtual void _FormCollection_ValueChanged(FormCollection collection, FormValueContext context)
        {
            InvokeValueChanged(context);
        }
        protected virtual void FormCollection_ActionInvoked(FormCollection collection, FormActionContext context)
        {
            InvokeAction(context);
        }
        protected virtual void _FormCollection_ViewChanged(FormViewContext context)
        {
            // Passes child view changes upward after adding this card to the context through Add.
            InvokeViewChanged(context.Add(this));
        }
        /// <summary>
        /// Same PromptMessage notification that Validate raises, callable without validating.
        /// </summary>
        public void _FormCollection_ViewChanged() => InvokeViewChanged(FormAction.System, nameof(PromptMessage), PromptMessage);
        private void FormCollection_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A null property name is passed on as an empty string.
            OnViewPropertyChanged(e.PropertyName ?? string.Empty);
        }
        private void _FormCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Translates each collection change into a System view change named after the action.
            // Add and Replace carry the new start index, Remove the old one, Move both, and Reset
            // none.
            if (e.Action == NotifyCollectionChangedAction.Add)
                InvokeViewChanged(FormAction.System, nameof(FormCollection.Add), e.NewStartingIndex);
            else if (e.Action == NotifyCollectionChangedAction.Remove)
                InvokeViewChanged(FormAction.System, nameof(FormCollection.Remove), e.OldStartingIndex);
            else if (e.Action == NotifyCollectionChangedAction.Replace)
                InvokeViewChanged(FormAction.System, "Replace", e.NewStartingIndex);
            else if (e.Action == NotifyCollectionChangedAction.Move)
                InvokeViewChanged(FormAction.System, "Move", e.OldStartingIndex, e.NewStartingIndex);
            else if (e.Action == NotifyCollectionChangedAction.Reset)
                InvokeViewChanged(FormAction.System, "Reset");
        }
        #endregion
        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormCollectionViewHolder view, FormViewContext context)
        {
            // A context aimed at this card itself asks for the whole card to be reloaded.
            if (context == this)
                return true;
            // Otherwise the context's next entry names the child item that changed, and its
            // position selects the nested holder.
            FMData form_data = context.Next();
            int position = IndexOf(form_data);
            UIFormDataViewHolder item_view = view[position];
            var form_view_holder = view as UICardViewHolder;
            // A Text change is pushed straight into the edit field without rebinding the nested
            // list.
            if (context == nameof(Text))
                form_view_holder.Text = Text;
            // A nested holder that is not realized, or whose item asks for a reload, gets only its
            // own row refreshed through NotifyItemChanged.
            if (item_view is null || (item_view is not null && form_data.ShouldReloadViewHolder(form_view, item_view, context)))
                view.NotifyItemChanged(position);
            // Returns false because the changed child's row has already been refreshed here.
            return false;
        }

        private int ItemCountDelegate()
        {
            return Count;
        }
        private long GetItemIdDelegate(int position)
        {
            // The nested adapter has stable ids turned on, so each item's FixedId must not change
            // while it is in the collection.
            return _FormCollection[position].FixedId;
        }
        private int GetItemViewTypeDelegate(int position)
        {
            return _FormCollection[position].ViewTypeId;
        }
        private RecyclerView.ViewHolder OnCreateViewHolderDelegate(RecyclerView view, int view_type)
        {
            // Lets the first item with the requested view type create the holder. First throws
            // InvalidOperationException if no item has that type.
            return _FormCollection.First(x => x.ViewTypeId == view_type).OnCreateViewHolder(view, view_type);
        }
        private void OnViewHolderBindingDelegate(UICardViewHolder parent_view, UIFormDataViewHolder view, int position)
        {
            // Each child is bound with the holder's ChildWidth and zero padding and a height of 0,
            // then measured for its real height.
            int width = parent_view.ChildWidth;
            UIPadding padding = default;
            view.SetPadding(padding);
            _FormCollection[position].OnBindViewHolder(parent_view.FormView, parent_view.ParentView, view, new Size(width, 0), padding);
            // The row width is set below the bound width: a ChildWidth of 320 gives a row 250
            // wide.
            view.ItemView.LayoutParameters.Width = width - 70;
            view.ItemView.LayoutParameters.Height = view.Measure().Height;
        }

        private readonly static Type _ViewType = typeof(UICardViewHolder);
        /// <summary>
        /// Hosts the nested list and edit controls. Nothing here knows the items; all data comes
        /// through the delegate properties set on each bind.
        /// </summary>
        public class UICardViewHolder : UIFormCollectionViewHolder, View.IOnTouchListener
        {
            /// <summary>
            /// The dimensions go through ToDp, except PaddingTop, which is used as a raw value.
            /// </summary>
            public static readonly int CardCornerRadius = AndroidUtilities.ToDp(3);
            public static readonly int PaddingBottom = AndroidUtilities.ToDp(10);
            public static readonly int PaddingLeft = AndroidUtilities.ToDp(15);
            public static readonly int PaddingRight = AndroidUtilities.ToDp(20);
            public static readonly int PaddingTop = 10;
            public static readonly int PromptMessageSpacing = AndroidUtilities.ToDp(5);
            private RecyclerView _FormRV;
            private LinearLayoutManager _FormLayout;
            private UIRecyclerViewAdapter _FormAdapter;
            private UIVerticalSpacingItemDecorator _FormVerticalDecorator;
            private UIHorizontalSpacingItemDecorator _FormHorizontalDecorator;
            private UITextButton _SignatureBtn;
            private UITextButton _DeleteBtn;
            private UICardView _CardContainer;
            private AndroidX.ConstraintLayout.Widget.ConstraintLayout _MainContainer;
            private UIEditText _EditText;
            private UITextLabel _MessageLabel;


            /// <summary>
            /// FindViewHolderForAdapterPosition returns null for rows not currently laid out, so
            /// callers must check for null.
            /// </summary>
            public override UIFormDataViewHolder this[int index] => _FormRV.FindViewHolderForAdapterPosition(index) as UIFormDataViewHolder;
            public ViewGroup ParentView => _FormRV;
            public UIFormRecyclerView FormView { get; protected set; }
            public override int Count { get => ItemCountDelegate();}
            public virtual int Width { get; protected set; }
            public virtual bool IsVertical => _FormLayout.Orientation == LinearLayoutManager.Vertical;
            public virtual int Spacing => IsVertical ? _FormVerticalDecorator.Spacing : _FormHorizontalDecorator.Spacing;
            /// <summary>
            /// In the horizontal case the width minus four spacings is split evenly among the
            /// items. A width of 1000 with spacing 10 and 3 items gives (1000 - 40) / 3 = 320. With
            /// no items this divides by zero, so callers check Count first.
            /// </summary>
            public virtual int ChildWidth => IsVertical ? Width : (Width - (Spacing * 4)) / Count;
            public virtual UIRecyclerViewAdapterItemCountDelegate ItemCountDelegate { get; set; }
            public virtual UIRecyclerViewAdapterGetItemIdDelegate GetItemIdDelegate { get; set; }
            public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }
            public virtual Func<RecyclerView, int, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> OnCreateViewHolderDelegate { get; set; }
            public virtual Action<UICardViewHolder, UIFormDataViewHolder, int> OnViewHolderBindingDelegate { get; set; }
            public UICardViewHolder(AndroidX.RecyclerView.Widget.RecyclerView view) : base(view)
            {
                // The inner list shares the outer list's recycled view pool, so child item views
                // can be reused across both lists.
                _FormRV.SetRecycledViewPool(view.GetRecycledViewPool());
            }
            public virtual Action<string> EditTextHandler { get; set; }
            public virtual Action<int> ItemClickHandler { get; set; }
            public virtual Action<int> DeleteClickHandler { get; set; }
            public virtual Action<int, string> TextChangedHandler { get; set; }
            public override bool Enabled
            {
                get => _EditText.Enabled;
                set => _EditText.Enabled = value;
            }
            public virtual string Text 
            { 
                get => _EditText.Text;
                set
                {
                    // Detaching the listener around the write keeps programmatic updates from
                    // reaching TextChangedHandler and raising a fresh Input change.
                    _EditText.TextChanged -= _EditText_TextChanged;
                    _EditText.Text = value;
                    _EditText.TextChanged += _EditText_TextChanged;
                }
            }
            public virtual string PromptMessage 
            {
                get => _MessageLabel.Text;
                set
                {
                    _MessageLabel.Text = value;
                    // Null and empty are treated alike: either restores the neutral WhiteSmoke
                    // stroke, while any message switches the card's border to the Danger color.
                    _CardContainer.Background = value is not null && !value.Equals(string.Empty) ? 
                        UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CardCornerRadius, 2, UITheme.Color.Danger, Color.Transparent) : 
                        UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CardCornerRadius, 2, Color.WhiteSmoke, Color.Transparent);
                }
            }
            /// <summary>
            /// Builds the view tree: the outer view holds the card, the card holds the main
            /// container, and the main container holds the nested list, the edit field, both
            /// buttons and the message label.
            /// </summary>
            protected override void InitLayout(Context context, AndroidX.ConstraintLayout.Widget.ConstraintLayout view)
            {
                _FormRV = new AndroidX.RecyclerView.Widget.RecyclerView(context);
                _MainContainer = new AndroidX.ConstraintLayout.Widget.ConstraintLayout(context);
                _EditText = new UIEditText(context);
                _CardContainer = new UICardView(context);
                _FormLayout = new LinearLayoutManager(context);
                _MessageLabel = new UITextLabel(context);
                _FormAdapter = new UIRecyclerViewAdapter();
                _FormVerticalDecorator = new UIVerticalSpacingItemDecorator(0);
                _FormHorizontalDecorator = new UIHorizontalSpacingItemDecorator(0);
                _SignatureBtn = UIThemeButton.LightIconHover(context, "\uf573", 18, UITheme.Color.Success);
                _DeleteBtn = UIThemeButton.LightIconHover(context, "\uf1f8", 18, UITheme.Color.Theme);

                view.SetWidthMatchParentHeightWrapContent();
                _CardContainer.SetWidthMatchParentHeightWrapContent();
                _CardContainer.SetCardBackgroundColor((int)Color.Transparent);
                _CardContainer.Radius = CardCornerRadius;
                _CardContainer.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CardCornerRadius, 2, Color.WhiteSmoke, Color.Transparent);
                _MainContainer.SetWidthMatchParentHeightWrapContent();
                _MainContainer.SetPadding(0, PaddingTop, 0, 0);
                _EditText.Hint = "Enter Your Name";
                _EditText.SetTextColor(Color.Black);
                _EditText.SetTypeface(null, TypefaceStyle.Bold);
                _EditText.Clickable = true;
                _EditText.SetBackgroundColor(Color.Transparent);
                _MessageLabel.FontDefault(12);
                _MessageLabel.SetTextColor(UITheme.Color.Danger);
                // Stable ids pair with GetItemIdDelegate returning each item's FixedId.
                _FormAdapter.HasStableIds = true;
                _FormRV.SetLayoutManager(_FormLayout);
                _FormRV.SetItemAnimator(new DefaultItemAnimator());
                _FormRV.SetAdapter(_FormAdapter);
                _FormRV.SetItemViewCacheSize(20);
                // The nested list takes no focus and shows no scroll bars, which leaves focus and
                // touch handling to the edit field and the outer list.
                _FormRV.VerticalScrollBarEnabled = _FormRV.HorizontalScrollBarEnabled = _FormRV.Focusable = _FormRV.FocusableInTouchMode = _FormRV.MotionEventSplittingEnabled = false;
                _FormRV.HasFixedSize = true;
                _MainContainer.AddView(_FormRV, _EditText, _SignatureBtn, _DeleteBtn, _MessageLabel);
                _CardContainer.AddView(_MainContainer);
                view.AddView(_CardContainer);
            }
            protected override void InitConstraint()
            {
                // Fixed, distinct ids let the constraint helpers in this method refer to each
                // child. They must not collide with other ids inside this holder.
                _CardContainer.Id = 101;
                _MainContainer.Id = 102;
                _EditText.Id = 103;
                _FormRV.Id = 104;
                _SignatureBtn.Id = 105;
                _DeleteBtn.Id = 106;
                _MessageLabel.Id = 107;
                // The card fills the item view on all four sides with its height wrapping its
                // content.
                _CardContainer.SetHeightWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>(0).TopToTop(ItemView).BottomToBottom(ItemView).LeftToLeft(ItemView).RightToRight(ItemView);
                _FormRV.SetHeightWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>(0).TopToTop(_MainContainer).BottomToBottom(_MainContainer).LeftToLeft(_MainContainer).RightToRight(_MainContainer);
                _FormRV.SetPadding(PaddingLeft, PaddingTop, PaddingRight, PaddingBottom);
                _EditText.SetHeightWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>(0).TopToTop(ItemView).BottomToBottom(ItemView).LeftToLeft(_MainContainer);
                _EditText.SetMarginBottom(30.ToDp());
                _EditText.SetPaddingLeft(PaddingLeft);
                // Both buttons sit on the nested list's bottom edge. The delete button's right
                // edge is tied to the signature button's right edge.
                _SignatureBtn.SetWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>().BottomToBottom(_FormRV).RightToRight(_FormRV);
                _SignatureBtn.SetDpPadding(0, 0, 30, 25);
                _DeleteBtn.SetWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>().BottomToBottom(_FormRV).RightToRight(_SignatureBtn);
                _DeleteBtn.SetDpPadding(10, 0, 10, 25);
                _MessageLabel.SetHeightWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>(0).TopToTop(_MainContainer).RightToRight(_MainContainer);
                _MessageLabel.SetMarginTop(PromptMessageSpacing);
                _MessageLabel.SetPaddingBottom(PromptMessageSpacing);
                _MessageLabel.SetMarginRight(10.ToDp());
            }
            protected override void InitEvent()
            {
                // Each adapter delegate is a lambda that reads the holder property when it is
                // called, so the new delegates assigned on every bind take effect without rewiring
                // the adapter.
                _FormAdapter.ItemCountDelegate = () => ItemCountDelegate();
                _FormAdapter.GetItemIdDelegate = p => GetItemIdDelegate(p);
                _FormAdapter.GetItemViewTypeDelegate = p => GetItemViewTypeDelegate(p);
                // The parent passed in by the adapter is ignored and the nested list is always
                // used.
                _FormAdapter.OnCreateViewHolderDelegate = (v ,t) => OnCreateViewHolderDelegate(_FormRV, t);
                _FormAdapter.OnViewHolderBinding += FormAdapter_OnViewHolderBinding;
                _SignatureBtn.Click += _SignatureBtn_Click;
                _EditText.TextChanged += _EditText_TextChanged;
                _DeleteBtn.Click += _DeleteBtn_Click;
                _EditText.SetOnTouchListener(this);
                _EditText.SelectAll();
                ItemView.Click += (s, e) =>
                {
                    // AdapterPosition is -1 while the holder is not attached to a position; clicks
                    // in that state are dropped. The handlers below use the same check.
                    if (AdapterPosition != -1)
                        ItemClickHandler?.Invoke(AdapterPosition);
                };
            }

            private void _DeleteBtn_Click(object sender, EventArgs e)
            {
                if (AdapterPosition != -1)
                    DeleteClickHandler?.Invoke(AdapterPosition);
            }

            /// <summary>
            /// Fires for user typing only, because the Text setter detaches this handler during
            /// programmatic writes.
            /// </summary>
            private void _EditText_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
            {
                if (AdapterPosition != -1)
                    TextChangedHandler?.Invoke(AdapterPosition, _EditText.Text);
            }

            private void _SignatureBtn_Click(object sender, EventArgs e)
            {
                if (AdapterPosition != -1)
                    ItemClickHandler?.Invoke(AdapterPosition);
            }

            private void FormAdapter_OnViewHolderBinding(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, int position)
            {
                UIFormDataViewHolder holder = view as UIFormDataViewHolder;
                // The adapter's holder is cast to UIFormDataViewHolder and handed, together with
                // this card holder, to the card's binding delegate.
                OnViewHolderBindingDelegate(this, holder, position);
            }
            /// <summary>
            /// Each notification is forwarded to the nested adapter and followed by a layout
            /// request, so the nested list is laid out again after the change.
            /// </summary>
            public override void NotifyItemInserted(int position)
            {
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
            /// <summary>
            /// While the edit field has focus, the parent is asked not to intercept touches, so
            /// drags stay with the field. The request is released on Up. Returning false lets the
            /// field handle the event as usual.
            /// </summary>
            public bool OnTouch(View view, MotionEvent e)
            {
                if (view.IsFocused)
                    view.Parent.RequestDisallowInterceptTouchEvent(true);
                if (MotionEventActions.Up == (MotionEventActions)e.ActionMasked)
                    view.Parent.RequestDisallowInterceptTouchEvent(false);
                return false;
            }
            /// <summary>
            /// Count is read once. Entries come from the indexer, so rows that are not laid out
            /// yield null.
            /// </summary>
            public override IEnumerator<UIFormDataViewHolder> GetEnumerator()
            {
                int count = Count;
                for (int i = 0; i < count; i++)
                    yield return this[i];
            }
            /// <summary>
            /// Stores the form view and the width left after the left and right margins, which
            /// ChildWidth later divides among the items.
            /// </summary>
            public virtual void UpdateLayout(UIFormRecyclerView view, int width, UIPadding margin)
            {
                FormView = view;
                Width = width - margin.Left - margin.Right;
                int item_decoration_count = _FormRV.ItemDecorationCount;
                _FormVerticalDecorator.Spacing = view.ItemSpacingY;
                _FormHorizontalDecorator.Spacing = view.ItemSpacingX;
                // Always removes at index 0 so the indices do not shift during the loop. This
                // clears every decoration before one is added back, which keeps repeated calls
                // from stacking spacers.
                for (int i = 0; i < item_decoration_count; i++)
                    _FormRV.RemoveItemDecorationAt(0);
                _FormRV.AddItemDecoration(_FormHorizontalDecorator);
                // The layout is always set to horizontal here, so IsVertical is false afterwards
                // and ChildWidth takes its dividing branch.
                _FormLayout.Orientation = LinearLayoutManager.Horizontal;
            }
            /// <summary>
            /// Recomputes the layout for the new size and then fits every nested row to the new
            /// child width.
            /// </summary>
            protected internal override bool ShouldReloadViewHolderFromSizeChanged(UIFormRecyclerView form_view, ViewGroup parent_view, Size size, Size old_size, UIPadding margin)
            {
                UpdateLayout(form_view, size.Width, margin);
                // The count > 0 test keeps ChildWidth from dividing by zero when the card is
                // empty.
                int count = Count, width = count > 0 ? ChildWidth : 0;
                for (int i = 0; i < count; i++)
                {
                    UIFormDataViewHolder view = this[i];
                    // A realized row is asked whether it needs a rebind and is resized in place. A
                    // row that is not realized is marked changed so it binds with the new width
                    // when it appears.
                    if (view is not null)
                    {
                        view.SetPadding(UIPadding.Empty);
                        // The nested list's current size is passed as the old size, and the
                        // padding is empty to match the zero padding used on bind.
                        if (view.ShouldReloadViewHolderFromSizeChanged(form_view, ParentView, new Size(width, 0), new Size(ParentView.Width, ParentView.Height), UIPadding.Empty))
                            _FormAdapter.NotifyItemChanged(i);
                        view.ItemView.LayoutParameters.Width = width;
                        view.ItemView.LayoutParameters.Height = view.Measure().Height;
                    }
                    else
                        _FormAdapter.NotifyItemChanged(i);
                }
                // Returns false because the nested rows have already been refreshed here.
                return false;
            }
        }
    }
}
