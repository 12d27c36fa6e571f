/*
 * Shows a titled, optionally mandatory group of entries in a form. Each entry is built from an
 * arbitrary object by reading four configured properties through reflection: a description, a
 * from/to date range shown as day-month-year, and a resource text. FMActionGroup keeps the source
 * objects in _List and a parallel FormCollection of FMActionData rows in _Collection, and List,
 * Add, Remove and Reset change both at the same indexes. Its view holder hosts a nested
 * RecyclerView, and that adapter asks the group for each row's view type, holder and binding
 * through delegates set at bind time. A row's delete button calls back into the group's Remove
 * with its source object.
 */
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;

using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Style.Android.UIKit;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TELNORO.Style.Android.Form.Style
{
    /// <summary>
    /// Acts both as one form entry and as a read-only list of its row entries, so indexing and
    /// enumeration go to _Collection, not to the source objects.
    /// </summary>
    public class FMActionGroup :

#region FM

        FMData,

        // DataBinding Collection
        IReadOnlyList<FMData>

#endregion

    {
        #region Member

        /// <summary>
        /// The subtitle interpolations spell out the same pattern inline, so changing this constant
        /// alone does not change them.
        /// </summary>
        public const string DateFormat = "dd-MM-yyyy";

        /// <summary>
        /// Holds one FMActionData per source object, at the same index as in _List.
        /// </summary>
        public FormCollection _Collection = new FormCollection();

        private string _Title;
        private bool _IsMandatory;

        /// <summary>
        /// Stores the list reference it is given, so Add and Remove change that same list object.
        /// </summary>
        private IList _List;
        public virtual IList List
        {
            get => _List;
            // Rebuilds every row from scratch; a null value yields no rows, while _List itself is
            // stored as null.
            set
            {
                _Collection.Clear();

                var target = value ?? new List<object>();

                foreach (var item in target)
                {
                    // Properties are looked up on each item's runtime type, so every item must
                    // expose all four configured names; GetProperty returns null for a missing
                    // public property and GetValue on it then throws.
                    var type = item.GetType();

                    var description = type.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
                    // A missing or non-DateTime value formats as empty, so an item with neither
                    // date gets the subtitle " - ".
                    var subtitle = $"{type.GetProperty(FromDatePropertyName).GetValue(item) as DateTime?:dd-MM-yyyy} - {type.GetProperty(ToDatePropertyName).GetValue(item) as DateTime?:dd-MM-yyyy}";
                    var resource = type.GetProperty(ResourcePropertyName).GetValue(item)?.ToString();

                    // Rows get a delete button only when the group is Enabled at this moment, and
                    // they carry no title and are not mandatory.
                    _Collection.Add(new FMActionData(this, item, description, subtitle, resource, "", false) { HasDelete = Enabled });
                }

                // _List is replaced only after every row is built, so an exception while reading
                // an item leaves the old list in place but the rows partly rebuilt.
                _List = value;

                // The "List" context makes ShouldReloadViewHolder request a rebind, which passes
                // the new Count to the group holder.
                InvokeViewChanged(FormAction.System, $"List");
            }
        }

        /// <summary>
        /// Positions match those in _List, since every change edits both at the same index.
        /// </summary>
        public virtual FMData this[int index] => _Collection[index];

        public virtual int Count => _Collection.Count;

        /// <summary>
        /// These four names are never assigned in this class, so they are null unless a derived
        /// class overrides them; GetProperty with a null name throws.
        /// </summary>
        public virtual string DescriptionPropertyName { get; }
        public virtual string FromDatePropertyName { get; }
        public virtual string ToDatePropertyName { get; }
        public virtual string ResourcePropertyName { get; }

        public virtual string Title
        {
            get => _Title;
            // The field is assigned before the view change is raised, so ShouldReloadViewHolder
            // reads the new title and resets the label without a rebind.
            set => InvokeViewChanged(FormAction.System, $"{nameof(Title)}", _Title = value);
        }

        public virtual bool IsMandatory
        {
            get => _IsMandatory;
            set => InvokeViewChanged(FormAction.System, $"{nameof(IsMandatory)}", _IsMandatory = value);
        }

        public override bool Enabled
        {
            get => base.Enabled;
            // Goes through Editable so each existing row's delete flag changes together with the
            // group's own flag.
            set => Editable(value);
        }

        #region Abtract Member

        private readonly static Type _ViewType = typeof(UIActionGroupViewHolder);
        protected internal override Type ViewType => _ViewType;

        public override FormStyle FormStyle => FormStyle.Functional;

        protected internal override int ViewTypeId => 0x3C;

        #endregion

        #endregion Member

        #region Contructor

        /// <summary>
        /// _Title is set directly and raises no view change, while IsMandatory goes through its
        /// setter; both happen before the collection subscription below.
        /// </summary>
        public FMActionGroup(string title, bool mandatory)
        {
            _Title = title;
            IsMandatory = mandatory;

            // View changes reported by the collection are raised again by this group through
            // _Collection_ViewChanged.
            _Collection.ViewChanged += _Collection_ViewChanged;
        }

        #endregion Contructor

        #region Function

        /// <summary>
        /// Assigns List the list built from each element's Clone(), so the later Add and Remove
        /// calls change that list and not the one passed in.
        /// </summary>
        public virtual void SetList<TSource>(List<TSource> collection) where TSource : ICloneable<TSource> => List = collection.ToList(x => x.Clone());

        /// <summary>
        /// Reads the item the same way the List setter does and appends it at the end of both
        /// lists, which keeps their indexes aligned.
        /// </summary>
        public virtual void Add(object item)
        {
            var type = item.GetType();

            var description = type.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
            var subtitle = $"{type.GetProperty(FromDatePropertyName).GetValue(item) as DateTime?:dd-MM-yyyy} - {type.GetProperty(ToDatePropertyName).GetValue(item) as DateTime?:dd-MM-yyyy}";
            var resource = type.GetProperty(ResourcePropertyName).GetValue(item)?.ToString();

            // Requires List to have been set to a non-null list that can grow.
            _List.Add(item);
            _Collection.Add(new FMActionData(this, item, description, subtitle, resource, string.Empty, false) { HasDelete = Enabled });

            // The "Add" context makes the group holder rebind with the new Count.
            InvokeViewChanged(FormAction.System, $"Add", item);
        }

        public virtual void Remove(object item)
        {
            // IndexOf uses the list's equality; for types that do not override Equals, only the
            // same instance matches, and a row's delete passes back its own Source instance.
            var index = _List.IndexOf(item);

            // Like Add, removal raises a view change, so the group holder is rebound with the new
            // Count.
            _List.RemoveAt(index);
            _Collection.RemoveAt(index);

            InvokeViewChanged(FormAction.System, $"Remove", item);
        }

        /// <summary>
        /// Rebuilds the row for an item that is already in _List, for example after its properties
        /// were edited, and keeps the old row's delete and Enabled flags.
        /// </summary>
        public virtual void Reset(object item)
        {
            var index = _List.IndexOf(item);

            var type = item.GetType();

            var description = type.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
            var subtitle = $"{type.GetProperty(FromDatePropertyName).GetValue(item) as DateTime?:dd-MM-yyyy} - {type.GetProperty(ToDatePropertyName).GetValue(item) as DateTime?:dd-MM-yyyy}";
            var resource = type.GetProperty(ResourcePropertyName).GetValue(item)?.ToString();

            // Every row this class creates is an FMActionData, so this cast finds one for any
            // index it filled.
            var olditem = _Collection[index] as FMActionData;

            // No group view change is raised here; the new entry replaces the old one through the
            // collection's indexer.
            _Collection[index] = new FMActionData(this, item, description, subtitle, resource, string.Empty, false) { HasDelete = olditem.HasDelete, Enabled = olditem.Enabled };
        }

        /// <summary>
        /// Walks the rows through this class's enumerator, which yields _Collection. Each HasDelete
        /// setter raises its own view change, and base.Enabled is stored only after all rows are
        /// updated; rows added later read Enabled when they are created.
        /// </summary>
        public virtual void Editable(bool value)
        {
            foreach (FMActionData action in this)
            {
                action.HasDelete = value;
            }

            base.Enabled = value;
        }

        /// <summary>
        /// The cast holds only when List holds a List&lt;TSource&gt;, such as one assigned by
        /// SetList&lt;TSource&gt;; any other list throws InvalidCastException.
        /// </summary>
        public virtual List<TSource> CloneList<TSource>() where TSource : ICloneable<TSource> => ((List<TSource>)List).ToList(x => x.Clone());

        #endregion Function


        #region Abstract FormData

        /// <summary>
        /// The new holder shares the outer RecyclerView's recycled view pool in its constructor.
        /// </summary>
        protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type) => new UIActionGroupViewHolder(view);

        /// <summary>
        /// The delegates are set again on every bind, so a recycled holder always reads this
        /// group's current _Collection. Title, count and enabled state are then copied to the
        /// holder.
        /// </summary>
        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormDataViewHolder view, Size size, UIPadding margin)
        {
            var holder = (UIActionGroupViewHolder)view;

            // The group adds nothing itself here; the add button only raises an Input value change
            // named "Add" that carries the holder.
            holder.ItemClickHandler = (p) =>
            {
                InvokeValueChanged(FormAction.Input, "Add", holder);
            };

            holder.GetItemViewTypeDelegate = (p) => _Collection[p].ViewTypeId;
            // Every row reports its own entry's ViewTypeId through GetItemViewTypeDelegate, so this
            // lookup finds a match only when some entry's ViewTypeId equals the type passed in;
            // with no match, or with an empty collection, First throws.
            holder.OnCreateViewHolderDelegate = (v, t) => _Collection.First(x => x.ViewTypeId == t).OnCreateViewHolder(form_view, t);
            holder.OnViewHolderBindingDelegate = UIInputGroupViewHolder_OnViewHolderBindingDelegate;

            holder.SetTitleText(Title, IsMandatory);
            // Setting Count hides the nested list when it is zero and refreshes the nested
            // adapter.
            holder.Count = _Collection.Count;
            holder.Enabled = Enabled;
        }

        /// <summary>
        /// Title, mandatory and Enabled changes update the bound holder in place and return false.
        /// List changes return true, and any other context returns false.
        /// </summary>
        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context)
        {
            var holder = (UIActionGroupViewHolder)view;

            if (context == $"{nameof(Title)}" || context == $"{nameof(IsMandatory)}")
            {
                holder.SetTitleText(Title, IsMandatory);
            }
            else if (context == $"{nameof(Enabled)}")
            {
                holder.Enabled = Enabled;
            }
            else if (context == $"Add" || context == $"Remove" || context == $"List")
            {
                // The row height is set when it is bound, so a new entry count needs a rebind.
                return true;
            }

            return false;
        }

        /// <summary>
        /// FMActionData.OnBindViewHolder reads only the holder, so the null form view, parent and
        /// size passed here are not used there.
        /// </summary>
        private void UIInputGroupViewHolder_OnViewHolderBindingDelegate(RecyclerView.ViewHolder view, int position)
        {
            var holder = (UIFormDataViewHolder)view;

            _Collection[position].OnBindViewHolder(null, null, holder, null, new UIPadding(0, 0, 0, 0));

            holder.SetPadding(new UIPadding(0, 0, 0, 0));
        }

        #endregion Abstract FormData


        #region DataBinding Call

        /// <summary>
        /// Re-raises a row collection view change as this group's own.
        /// </summary>
        public void _Collection_ViewChanged(FormViewContext context) => InvokeViewChanged(context);
        public void _Collection_ValueChanged(FormCollection collection, FormValueContext context) => InvokeValueChanged(context);

        public IEnumerator<FMData> GetEnumerator() => _Collection.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _Collection.GetEnumerator();

        #endregion DataBinding Call

        #region User Action

        /// <summary>
        /// Raises an Input view change with the context "FMActionGroup", which
        /// ShouldReloadViewHolder does not match, so the group holder is not rebound.
        /// </summary>
        public virtual void AddItem()
        {
            InvokeViewChanged(FormAction.Input, nameof(FMActionGroup));
        }

        #endregion User Action

        #region Sub Object

        /// <summary>
        /// Group row layout: a title with a mandatory marker, an add button on the right, and a
        /// nested vertical list whose item count comes from Count rather than from the collection.
        /// </summary>
        public class UIActionGroupViewHolder : UIFormDataViewHolder
        {
            public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);
            public static readonly int ItemSpacingY = AndroidUtilities.ToDp(10);
            public static readonly int ChildSpacingY = AndroidUtilities.ToDp(5);

            #region Member

            private UITextLabel _TitleLabel;
            private UITextLabel _AddBtn;

            private UIFormRecyclerView _InputRV;
            private UIRecyclerViewAdapter _InputAdapter;

            private int _Count;

            /// <summary>
            /// Returns null when the nested list has no holder laid out at that position.
            /// </summary>
            public virtual RecyclerView.ViewHolder this[int index] => _InputRV.FindViewHolderForAdapterPosition(index);

            public virtual int Count
            {
                get => _Count;
                set => SetCount(value);
            }

            public virtual string TitleText => _TitleLabel.Text;

            /// <summary>
            /// Maps only to the add button; each nested row gets its enabled state from its own
            /// binding.
            /// </summary>
            public override bool Enabled
            {
                get => _AddBtn.Enabled;
                set => _AddBtn.Enabled = value;
            }

            public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }
            public virtual UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }
            public virtual UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBindingDelegate { get; set; }

            public virtual Action<int> ItemClickHandler { get; set; }

            #endregion Member

            #region Constructor

            /// <summary>
            /// Sharing the outer pool lets nested rows reuse holders recycled by the outer list.
            /// </summary>
            public UIActionGroupViewHolder(RecyclerView view) : base(view.Context) => _InputRV.SetRecycledViewPool(view.GetRecycledViewPool());

            #endregion Constructor

            #region Layout

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                _TitleLabel = new UITextLabel(context);
                _InputRV = new UIFormRecyclerView(context);
                _InputAdapter = new UIRecyclerViewAdapter();
                _AddBtn = UIThemeButton.ThemeSolidIconHover(context, "\uF055");

                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(Color.Transparent);

                _TitleLabel.FontDefaultBold(14);
                _TitleLabel.SetTextColor(AndroidColor.ToColorStateList(UITheme.Color.EditText.Title));

                _AddBtn.TextSize = 18;

                // RecycleChildrenOnDetach hands the nested rows back to the shared pool when the
                // list is detached.
                _InputRV.SetLayoutManager(new LinearLayoutManager(view.Context, LinearLayoutManager.Vertical, false) { RecycleChildrenOnDetach = true });
                _InputRV.SetItemAnimator(new DefaultItemAnimator());
                _InputRV.AddItemDecoration(new UIVerticalSpacingItemDecorator(ChildSpacingY));
                _InputRV.SetAdapter(_InputAdapter);
                _InputRV.SetItemViewCacheSize(20);
                // The nested list does not take focus and does not split touches between its
                // children.
                _InputRV.FocusableInTouchMode = _InputRV.MotionEventSplittingEnabled = _InputRV.Focusable = false;
                // HasFixedSize tells RecyclerView that adapter changes do not change its own size,
                // which is why a new entry count is handled by rebinding the group row.
                _InputRV.HasFixedSize = true;

                view.AddView(_TitleLabel, _AddBtn, _InputRV);
            }

            protected override void InitConstraint()
            {
                // ConstraintLayout links views by id, and these ids only have to be unique within
                // this holder's layout.
                _TitleLabel.Id = 0x65;
                _AddBtn.Id = 0x66;
                _InputRV.Id = 0x67;

                // The title stretches from the left edge up to the add button, so a long title
                // wraps instead of overlapping it.
                _TitleLabel.SetHeightWrapContent().LeftToLeft(ItemView).TopToTop(ItemView).RightToLeft(_AddBtn);
                _TitleLabel.SetMarginRight(ItemSpacingX);

                _AddBtn.SetHeightWrapContent().TopToTop(ItemView).RightToRight(ItemView);

                _InputRV.SetHeightWrapContent().LeftToLeft(ItemView).TopToBottom(_TitleLabel).RightToRight(ItemView);
                _InputRV.SetMarginTop(FMEditText.UIFormEditTextViewHolder.TitleSpacing);
            }

            protected override void InitEvent()
            {
                // Each adapter delegate calls the matching property at call time, so reassigning
                // those properties on every bind takes effect without re-registering. Count starts
                // at 0, so the adapter asks for no rows before the first bind sets the delegates
                // and the count.
                _InputAdapter.ItemCountDelegate = () => Count;
                _InputAdapter.GetItemViewTypeDelegate = p => GetItemViewTypeDelegate.Invoke(p);
                _InputAdapter.OnCreateViewHolderDelegate = (v, t) => OnCreateViewHolderDelegate.Invoke(v, t);
                _InputAdapter.OnViewHolderBinding += (v, p) => OnViewHolderBindingDelegate.Invoke(v, p);

                _AddBtn.Click += AddBtn_Click;
            }

            private void AddBtn_Click(object sender, EventArgs e)
            {
                // AdapterPosition is NoPosition while the holder is not tied to an adapter
                // position, and such clicks are ignored.
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }
            }

            #endregion Layout


            #region Event

            /// <summary>
            /// Stores the count read by ItemCountDelegate, then hides the nested list when it is
            /// empty so it takes no space, and refreshes the adapter.
            /// </summary>
            private void SetCount(int value)
            {
                _Count = value;

                _InputRV.Visibility = value == 0 ? ViewStates.Gone : ViewStates.Visible;
                _InputAdapter.NotifyDataSetChanged();
                _InputAdapter.NotifyItemChanged(value);
            }

            /// <summary>
            /// Refreshes the nested rows from the current delegates each time this holder is
            /// attached to the window.
            /// </summary>
            public override void OnViewAttachedToWindow()
            {
                NotifyDataSetChanged();
            }

            #endregion Event


            #region Event

            /// <summary>
            /// A mandatory title is shown with a red asterisk in front, so the title "Leave"
            /// becomes "* Leave"; otherwise the plain text is set.
            /// </summary>
            public virtual void SetTitleText(string value, bool mandatory)
            {
                if (mandatory)
                {
                    _TitleLabel.SetText(Html.FromHtml("<span style=\"color:red\">*</span> " + value, FromHtmlOptions.ModeCompact), TextView.BufferType.Normal);
                }
                else
                {
                    _TitleLabel.Text = value;
                }
            }

            public virtual void NotifyItemChanged(int position) => _InputAdapter.NotifyItemChanged(position);

            public virtual void NotifyDataSetChanged() => _InputAdapter.NotifyDataSetChanged();

            #endregion Event
        }

        /// <summary>
        /// One entry in the group. Its texts are fixed when it is created, only HasDelete can
        /// change, and Source is the original object handed back to the group on delete.
        /// </summary>
        public class FMActionData : FMData
        {
            #region Member

            private readonly static Type _ViewType = typeof(UIActionInputViewHolder);
            protected internal override Type ViewType => _ViewType;

            public override FormStyle FormStyle => FormStyle.Functional;

            protected internal override int ViewTypeId => 0x3D;

            public virtual FMActionGroup Parent { get; }
            public virtual object Source { get; }
            public virtual string Description { get; }
            public virtual string Subtitle { get; }
            public virtual string Resource { get; }

            /// <summary>
            /// The group always overrides this default with its Enabled flag when it creates a row.
            /// </summary>
            private bool _HasDelete = true;
            public virtual bool HasDelete
            {
                get => _HasDelete;
                set => InvokeViewChanged(FormAction.System, nameof(HasDelete), _HasDelete = value);
            }

            #endregion Member

            #region Contructor

            /// <summary>
            /// Stores only the parent, the source object and the three display texts.
            /// </summary>
            public FMActionData(FMActionGroup parent, object source, string description, string subtitle, string resource, string title, bool mandatory, int? length = null, params IFormValidatorListerner[] listerner)
            {
                Description = description;

                Parent = parent;
                Source = source;
                Subtitle = subtitle;
                Resource = resource;
            }

            #endregion Contructor


            #region Abstract FormData

            protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type) => new UIActionInputViewHolder(view.Context);

            /// <summary>
            /// A null description or resource is shown as "-".
            /// </summary>
            protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormDataViewHolder view, Size size, UIPadding margin)
            {
                var holder = (UIActionInputViewHolder)view;

                holder.ItemClickHandler = (p) =>
                {
                    // ShouldReloadViewHolder below does not match "Click", so this change does not
                    // rebind the row.
                    InvokeViewChanged(FormAction.System, "Click");
                };
                // Removes the source object from the parent's two lists, and the parent's "Remove"
                // change rebinds the group with one row fewer.
                holder.DeleteClickHandler = (p) =>
                {
                    RemoveFromParent();
                };

                holder.DescriptionText = Description ?? "-";
                holder.SubtitleText = Subtitle ?? "-";
                holder.UserText = Resource ?? "-";
                // A false HasDelete disables the delete button but leaves it visible.
                holder.HasDelete = HasDelete;

                holder.Enabled = Enabled;
            }

            /// <summary>
            /// Only Enabled is applied in place. A "HasDelete" change is not matched here, so the
            /// delete button picks up the new flag at the next bind.
            /// </summary>
            protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context)
            {
                var holder = (UIActionInputViewHolder)view;

                if (context == $"{nameof(Enabled)}")
                {
                    holder.Enabled = Enabled;
                }

                return false;
            }

            #endregion Abstract FormData


            #region User Lib

            /// <summary>
            /// Passes the original Source, which the parent's IndexOf uses to find the row's index.
            /// </summary>
            public virtual void RemoveFromParent() => Parent.Remove(Source);

            #endregion User Lib

            #region Sub Object

            public class UIActionInputViewHolder : UIFormDataViewHolder
            {
                public static readonly int PaddingX = AndroidUtilities.ToDp(12);
                public static readonly int PaddingY = AndroidUtilities.ToDp(15);

                public static readonly int ItemSpacingX = AndroidUtilities.ToDp(12);
                public static readonly int ItemSpacingY = AndroidUtilities.ToDp(12);

                public static readonly Color ContentTextColor = UITheme.Color.Content.Cell.Text;
                public const int ContentTextSize = 14;

                #region Member

                private UITextLabel _DescriptionLabel;
                private UITextLabel _SubtitleLabel;
                private UITextLabel _UserLabel;

                private UITextButton _DeleteBtn;

                public virtual string DescriptionText
                {
                    get => _DescriptionLabel.Text;
                    set => _DescriptionLabel.Text = value;
                }

                public virtual string SubtitleText
                {
                    get => _SubtitleLabel.Text;
                    set => _SubtitleLabel.Text = value;
                }

                public virtual string UserText
                {
                    get => _UserLabel.Text;
                    set => _UserLabel.Text = value;
                }

                /// <summary>
                /// Maps to the delete button's enabled state.
                /// </summary>
                public virtual bool HasDelete
                {
                    get => _DeleteBtn.Enabled;
                    set => _DeleteBtn.Enabled = value;
                }

                /// <summary>
                /// Maps to the whole row's enabled state.
                /// </summary>
                public override bool Enabled
                {
                    get => base.ItemView.Enabled;
                    set => base.ItemView.Enabled = value;
                }

                public virtual Action<int> ItemClickHandler { get; set; }
                public virtual Action<int> DeleteClickHandler { get; set; }

                #endregion Member

                #region Constructor

                public UIActionInputViewHolder(Context context) : base(context) { }

                #endregion Constructor

                #region Layout

                protected override void InitLayout(Context context, ConstraintLayout view)
                {
                    _DescriptionLabel = new UITextLabel(context);
                    _SubtitleLabel = new UITextLabel(context);
                    _UserLabel = new UITextLabel(context);

                    _DeleteBtn = UIThemeButton.LightIconHover(context, "\uF2ED", 18, UITheme.Color.Theme);

                    view.SetWidthMatchParentHeightWrapContent();
                    view.SetPadding(PaddingX, PaddingY);
                    // CornerRadius is declared further down, but as a static field it is set
                    // before any instance runs this method.
                    view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(CornerRadius, Color.Rgb(244, 244, 244), UITheme.Color.Button.Ripple);

                    _DescriptionLabel.FontDefault(ContentTextSize);
                    _DescriptionLabel.SetTextColor(ContentTextColor);

                    _SubtitleLabel.FontDefault(ContentTextSize);
                    _SubtitleLabel.SetSingleLine(true);
                    _SubtitleLabel.SetTextColor(ContentTextColor);

                    _UserLabel.SetPaddingLeft(ItemSpacingX);
                    _UserLabel.FontDefault(ContentTextSize);
                    _UserLabel.SetSingleLine(true);
                    _UserLabel.SetTextColor(ContentTextColor);

                    view.AddView(_DescriptionLabel, _SubtitleLabel, _UserLabel, _DeleteBtn);
                }

                protected override void InitConstraint()
                {
                    _DescriptionLabel.Id = 0x65;
                    _SubtitleLabel.Id = 0x66;
                    _UserLabel.Id = 0x67;
                    _DeleteBtn.Id = 0x68;

                    // The description sits at the top and stretches to the delete button. The user
                    // label sits below it on the right, and the subtitle shares the user label's
                    // top and fills the space to its left.
                    _DescriptionLabel.SetHeightWrapContent().LeftToLeft(ItemView).TopToTop(ItemView).RightToLeft(_DeleteBtn);
                    _DescriptionLabel.SetMarginRight(ItemSpacingX);

                    _DeleteBtn.SetWrapContent().TopToTop(ItemView).RightToRight(ItemView);

                    _SubtitleLabel.SetHeightWrapContent().LeftToLeft(ItemView).TopToTop(_UserLabel).RightToLeft(_UserLabel);
                    _SubtitleLabel.SetMarginRight(ItemSpacingX);

                    _UserLabel.SetWrapContent().TopToBottom(_DescriptionLabel).RightToRight(ItemView);
                    _UserLabel.SetMarginTop(ItemSpacingY);
                }

                protected override void InitEvent()
                {
                    // A row tap is forwarded with its adapter position only while the row is bound
                    // to one.
                    ItemView.Click += (s, e) => { if (AdapterPosition != RecyclerView.NoPosition) { ItemClickHandler?.Invoke(AdapterPosition); } };
                    // Deletion is only forwarded to DeleteClickHandler, which the row binding
                    // assigns.
                    _DeleteBtn.Click += (s, e) => { if(AdapterPosition != RecyclerView.NoPosition) { DeleteClickHandler?.Invoke(AdapterPosition); } };
                }

                #endregion Layout


                #region Module

                private static readonly int CornerRadius = AndroidUtilities.ToDp(6);

                #endregion Module
            }

            #endregion Sub Object
        }

        #endregion Sub Object
    }
}
