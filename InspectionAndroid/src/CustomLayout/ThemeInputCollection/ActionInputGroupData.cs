/*
 * Keeps a bound list of arbitrary objects and shows them as a titled group of action cards inside
 * a nested RecyclerView. For each object, reflection reads four properties named at construction:
 * a description, a from-date, a to-date and a resource. These become ActionInputData entries in an
 * InputCollection that stays index-aligned with the bound IList. The group view holder forwards
 * its inner adapter's count, view-type, create and bind calls back to those entries. Card clicks,
 * delete clicks and the add button surface as input-change notifications; entry view changes are
 * re-raised as "position:property" names.
 */
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;

using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;


using Java.Lang;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using AndroidColor = System.Drawing.Color;
using AndroidUtilities = Android.Framework.Core.Extension.AndroidUtilities;
using LinearLayout = Android.Widget.LinearLayout;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    /*
     * This class use for action list that consist of title, date-range, description.
     * Mostly use for people or things management wanted related project (action) getting.
     * These data entry will stored as item type as ActionInputData, which for storing the
     * actual information data object (source) for multiple purpose.
     * 
     * ActionInputData is the entry data for action entry control which store the List<object>,
     * the list object is the real instance to perform extraction when needed, however, these
     * object needed to the defined by property name, including descripion, from_date, to_date,
     * and resource. Those data will be bind and use for display purposes. Once these control
     * is binding to the data source List<any>, then it cannot be able to restore back to simple
     * data reference, however, the synchronize data collection is store in this control which
     * call "Collection" for the binded data.
     */
    public class ActionInputGroupData : InputData, IReadOnlyList<InputData>
    {
        /// <summary>
        /// Used for both dates in the "from - to" subtitle, giving day-month-year with a four-digit
        /// year.
        /// </summary>
        public const string DateFormat = "dd-MM-yyyy";

        /// <summary>
        /// Group cell: a title row with an add button, above an inner RecyclerView listing the
        /// entries; the item count is pushed in from outside through Count.
        /// </summary>
        public class UIActionGroupViewHolder : UIInputViewHolder
        {
            public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);
            public static readonly int ItemSpacingY = AndroidUtilities.ToDp(10);
            public static readonly int ChildSpacingY = AndroidUtilities.ToDp(10);

            /// <summary>
            /// All of these are created in InitLayout, so nothing here may be touched before the
            /// base constructor has run.
            /// </summary>
            private UITextLabel _TitleLabel;
            private UITextLabel _AddBtn;
            private RecyclerView _InputRV;
            private UIRecyclerViewAdapter _InputAdapter;
            /// <summary>
            /// Backing value for Count, which the inner adapter reads as its item count; it is not
            /// derived from any collection.
            /// </summary>
            private int _Count;

            /// <summary>
            /// Returns null when the inner list has no laid-out holder at that adapter position.
            /// </summary>
            public virtual RecyclerView.ViewHolder this[int index]
            {
                get { return _InputRV.FindViewHolderForAdapterPosition(index); }
            }

            public virtual int Count
            {
                get { return _Count; }
                set { SetCount(value); }
            }

            public virtual string TitleText
            {
                get { return _TitleLabel.Text; }
            }

            /// <summary>
            /// Enabled on the group cell only toggles the add button; the entry cards get their own
            /// Enabled during binding.
            /// </summary>
            public override bool Enabled
            {
                get { return _AddBtn.Enabled; }
                set { _AddBtn.Enabled = value; }
            }

            /// <summary>
            /// These three delegates are wired into the inner adapter in InitEvent through wrapping
            /// lambdas, so they are read on each adapter call and may be assigned or replaced later
            /// during binding.
            /// </summary>
            public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }
            public virtual UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }
            public virtual UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBindingDelegate { get; set; }
            public virtual Action<int> ItemClickHandler { get; set; }

            /// <summary>
            /// _InputRV must already exist here, which requires InitLayout to have run during base
            /// construction; sharing the outer list's pool lets inner cards reuse recycled holders
            /// across groups.
            /// </summary>
            public UIActionGroupViewHolder(RecyclerView view) : base(view.Context)
            {
                _InputRV.SetRecycledViewPool(view.GetRecycledViewPool());
            }

            protected override void InitLayout(Android.Content.Context context, ConstraintLayout view)
            {
                // ------------------------------------------------------ //
                // Component
                // ------------------------------------------------------ //
                _TitleLabel = new UITextLabel(context);
                _InputRV = new RecyclerView(context);
                _InputAdapter = new UIRecyclerViewAdapter();
                // The add button is built from a theme icon glyph and sits at the top right of the
                // cell.
                _AddBtn = UIThemeButton.ThemeSolidIconHover(context, "\uF055");

                // ------------------------------------------------------ //
                // Layout
                // ------------------------------------------------------ //
                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(Color.Transparent);

                // Group Title
                UIThemeFont.FontDefaultBold(_TitleLabel, 14);
                _TitleLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());

                // Add Button
                _AddBtn.TextSize = 18;

                // Input Rec View
                _InputRV.SetLayoutManager(new LinearLayoutManager(view.Context)
                {
                    RecycleChildrenOnDetach = true
                });
                _InputRV.SetItemAnimator(new DefaultItemAnimator());
                _InputRV.AddItemDecoration(new UIVerticalSpacingItemDecorator(ChildSpacingY));
                _InputRV.SetAdapter(_InputAdapter);
                _InputRV.SetItemViewCacheSize(20);
                // The inner list itself never takes focus or splits touches, so taps go to the
                // individual cards and buttons.
                _InputRV.FocusableInTouchMode = _InputRV.Focusable = _InputRV.MotionEventSplittingEnabled = false;
                // Fixed size tells the list that adapter changes do not alter its own size; height
                // is still wrap-content from the constraints.
                _InputRV.HasFixedSize = true;

                // ------------------------------------------------------ //
                // Add View
                // ------------------------------------------------------ //
                view.AddView(
                    _TitleLabel,
                    _AddBtn,
                    _InputRV);
            }

            protected override void InitConstraint()
            {
                // ConstraintLayout needs ids on the children it references; these only have to be
                // distinct within this cell.
                _TitleLabel.Id = 101;
                _AddBtn.Id = 102;
                _InputRV.Id = 103;

                // The title spans from the left edge to the add button, so long titles wrap before
                // the button instead of running under it.
                _TitleLabel.SetHeightWrapContent()
                    .LeftToLeft(ItemView).TopToTop(ItemView)
                    .RightToLeft(_AddBtn);
                _TitleLabel.SetMarginRight(ItemSpacingX);

                _AddBtn.SetHeightWrapContent()
                    .RightToRight(ItemView).TopToTop(ItemView);

                // The inner list fills the width below the title, offset by the same title spacing
                // used by text inputs.
                _InputRV.SetHeightWrapContent()
                    .LeftToLeft(ItemView)
                    .TopToBottom(_TitleLabel).RightToRight(ItemView);
                _InputRV.SetMarginTop(TextInputData.UITextInputViewHolder.TitleSpacing);
            }

            protected override void InitEvent()
            {
                _AddBtn.Click += AddBtn_Click;

                // Count is read on every adapter query, so the item count changes only through the
                // Count setter, which also notifies the adapter.
                _InputAdapter.ItemCountDelegate = () => { return Count; };
                _InputAdapter.GetItemViewTypeDelegate = p => { return GetItemViewTypeDelegate(p); };
                _InputAdapter.OnCreateViewHolderDelegate = (v, t) => { return OnCreateViewHolderDelegate(v, t); };
                // Binding is subscribed with += while the other two are assigned, so each holder
                // instance adds exactly one binding handler here.
                _InputAdapter.OnViewHolderBinding += (v, p) => { OnViewHolderBindingDelegate(v, p); };
            }

            #region Private Routine

            /// <summary>
            /// Reports the group's own adapter position, not an entry index; the group's binding
            /// turns it into an "Add" input notification.
            /// </summary>
            private void AddBtn_Click(object sender, EventArgs e)
            {
                // NoPosition means the holder is not bound to an adapter item, so the click is
                // dropped.
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }
            }
            /// <summary>
            /// A count of zero hides the inner list entirely so no empty gap is left under the
            /// title; any other value shows it and refreshes all rows.
            /// </summary>
            private void SetCount(int value)
            {
                _Count = value;
                _InputRV.Visibility = (value == 0 ? ViewStates.Gone : ViewStates.Visible);
                _InputAdapter.NotifyDataSetChanged();
            }

            /// <summary>
            /// Rebinds all inner rows when the cell is attached again, since entries may have
            /// changed while it was off screen.
            /// </summary>
            public override void OnViewAttachedToWindow()
            {
                NotifyDataSetChanged();
            }

            #endregion

            #region Public Routine

            /// <summary>
            /// When mandatory, the title gets a red asterisk prefix rendered from HTML; otherwise
            /// the plain text is set.
            /// </summary>
            public virtual void SetTitleText(string value, bool mandatory)
            {
                if (mandatory == false)
                {
                    _TitleLabel.Text = value;
                    return;
                }

                _TitleLabel.SetText(Android.Text.Html.FromHtml(string.Format(
                    "<span style=\"color:red\">*</span> {0}",
                    value), Android.Text.FromHtmlOptions.ModeCompact), TextView.BufferType.Normal);
            }

            public virtual void NotifyItemChanged(int position)
            {
                _InputAdapter.NotifyItemChanged(position);
            }

            public virtual void NotifyDataSetChanged()
            {
                _InputAdapter.NotifyDataSetChanged();
            }

            #endregion
        }

        /// <summary>
        /// One card in the group: it keeps the original bound object as Source plus the three
        /// strings already extracted from it, and reports clicks through input-change
        /// notifications.
        /// </summary>
        public class ActionInputData : InputData
        {
            public virtual ActionInputGroupData Parent { get; }
            public virtual object Source { get; }
            public virtual string Description { get; }
            public virtual string Subtitle { get; }
            public virtual string Resource { get; }

            /// <summary>
            /// Starts true; the group overwrites it with its own Enabled when it creates each
            /// entry.
            /// </summary>
            private bool _HasDelete = true;
            public virtual bool HasDelete
            {
                get { return _HasDelete; }
                // The new value is assigned inside the call, so the notification carries the
                // updated value.
                set { OnViewPropertyChanged("HasDelete", _HasDelete = value); }
            }

            /// <summary>
            /// Must match the 61 the group's GetItemViewTypeDelegate returns for every inner row.
            /// </summary>
            public override int ItemTypeId { get { return 61; } }

            public ActionInputData(ActionInputGroupData parent, object source, string description, string subtitle, string resource)
            {
                Parent = parent;
                Source = source;
                Description = description;
                Subtitle = subtitle;
                Resource = resource;
            }

            public override UIInputViewHolder OnCreateViewHolder(ViewGroup view)
            {
                return new UIActionInputViewHolder(view.Context);
            }

            /// <summary>
            /// The position argument of both handlers is ignored: the entry identifies itself
            /// through the notification, which the group's collection then forwards with the entry
            /// and its index.
            /// </summary>
            public override void OnViewHolderBinding(RecyclerView.ViewHolder view, string property_name)
            {
                UIActionInputViewHolder holder = (UIActionInputViewHolder)view;
                holder.ItemClickHandler = p => { OnInputPropertyChanged("Click"); };
                holder.DeleteClickHandler = p => { OnInputPropertyChanged("Delete"); };

                // Missing values are shown as "-", so a card never renders an empty label.
                holder.DescriptionText  = Description ?? "-";
                holder.SubtitleText     = Subtitle?? "-";
                holder.UserText         = Resource ?? "-";
                // HasDelete drives the delete button's Enabled state; the button stays visible
                // either way.
                holder.HasDelete        = HasDelete;
                holder.Enabled          = Enabled;
            }


            /// <summary>
            /// Removes by Source, so Parent finds the index through the bound list's IndexOf and
            /// drops both the object and this entry.
            /// </summary>
            public virtual void RemoveFromParent()
            {
                Parent.Remove(Source);
            }

            /// <summary>
            /// Card layout: description at the top left, delete button at the top right, and below
            /// them the subtitle on the left with the resource text on the right.
            /// </summary>
            public class UIActionInputViewHolder : UIInputViewHolder
            {
                public const int ContentTextSize = 14;

                public static readonly int PaddingX = AndroidUtilities.ToDp(12);
                public static readonly int PaddingY = AndroidUtilities.ToDp(15);
                public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);
                public static readonly int ItemSpacingY = AndroidUtilities.ToDp(12);
                /// <summary>
                /// Read once when the class is first used, so later theme color changes do not
                /// reach this field.
                /// </summary>
                public static readonly Color ContentTextColor = UITheme.Color.Content.Cell.Text;

                private UITextLabel _DescriptionLabel;
                private UITextLabel _SubtitleLabel;
                private UITextLabel _UserLabel;
                private UITextButton _DeleteBtn;
                public virtual string DescriptionText
                {
                    get { return _DescriptionLabel.Text; }
                    set { _DescriptionLabel.Text = value; }
                }
                public virtual string SubtitleText
                {
                    get { return _SubtitleLabel.Text; }
                    set { _SubtitleLabel.Text = value; }
                }
                public virtual string UserText
                {
                    get { return _UserLabel.Text; }
                    set { _UserLabel.Text = value; }
                }
                public virtual bool HasDelete
                {
                    get { return _DeleteBtn.Enabled; }
                    set { _DeleteBtn.Enabled = value; }
                }
                public override bool Enabled
                {
                    get { return ItemView.Enabled; }
                    set { ItemView.Enabled = value; }
                }

                public virtual Action<int> ItemClickHandler { get; set; }
                public virtual Action<int> DeleteClickHandler { get; set; }

                public UIActionInputViewHolder(Android.Content.Context context) : base(context)
                {
                }

                protected override void InitLayout(Android.Content.Context context, ConstraintLayout view)
                {
                    // ------------------------------------------------------ //
                    // Components
                    // ------------------------------------------------------ //
                    _DescriptionLabel = new UITextLabel(context);
                    _SubtitleLabel = new UITextLabel(context);
                    _UserLabel = new UITextLabel(context);
                    _DeleteBtn = UIThemeButton.LightIconHover(context, "\uF2ED", 18, UITheme.Color.Theme);

                    // ------------------------------------------------------ //
                    // Layout
                    // ------------------------------------------------------ //
                    view.SetWidthMatchParentHeightWrapContent();
                    // This is the only padding the card keeps, because the holder's own SetPadding
                    // override below does nothing.
                    view.SetPadding(PaddingX, PaddingY);
                    
                    // Rounded light-grey fill with the theme ripple, so card taps show feedback.
                    view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(6, 
                        Color.Rgb(244, 244, 244), UITheme.Color.Button.Ripple);

                    UIThemeFont.FontDefault(_DescriptionLabel, ContentTextSize);
                    _DescriptionLabel.SetTextColor(ContentTextColor);

                    UIThemeFont.FontDefault(_SubtitleLabel, ContentTextSize);
                    // Subtitle and resource are single-line so both share one row; the description
                    // is left multi-line.
                    _SubtitleLabel.SetSingleLine(true);
                    _SubtitleLabel.SetTextColor(ContentTextColor);

                    _UserLabel.SetPaddingLeft(ItemSpacingX);
                    UIThemeFont.FontDefault(_UserLabel, ContentTextSize);
                    _UserLabel.SetSingleLine(true);
                    _UserLabel.SetTextColor(ContentTextColor);

                    // ------------------------------------------------------ //
                    // Add View
                    // ------------------------------------------------------ //
                    view.AddView(_DescriptionLabel,
                                 _SubtitleLabel,
                                 _UserLabel,
                                 _DeleteBtn);
                }

                protected override void InitConstraint()
                {
                    _DescriptionLabel.Id    = 101;
                    _SubtitleLabel.Id       = 102;
                    _UserLabel.Id           = 103;
                    _DeleteBtn.Id           = 104;

                    // Description runs from the left edge to the delete button, keeping long text
                    // clear of it.
                    _DescriptionLabel.SetHeightWrapContent()
                        .LeftToLeft(ItemView).TopToTop(ItemView)
                        .RightToLeft(_DeleteBtn);
                    _DescriptionLabel.SetMarginRight(ItemSpacingX);

                    _DeleteBtn.SetWrapContent()
                        .RightToRight(ItemView).TopToTop(ItemView);

                    // Subtitle is top-aligned with the resource label and ends at its left side,
                    // so the resource text keeps its natural width on the right.
                    _SubtitleLabel.SetHeightWrapContent()
                        .LeftToLeft(ItemView)
                        .RightToLeft(_UserLabel).TopToTop(_UserLabel);
                    _SubtitleLabel.SetMarginRight(ItemSpacingX);

                    // Resource sits at the right under the description with ItemSpacingY above it,
                    // which also sets the subtitle's row.
                    _UserLabel.SetWrapContent()
                        .RightToRight(ItemView).TopToBottom(_DescriptionLabel);
                    _UserLabel.SetMarginTop(ItemSpacingY);
                }

                protected override void InitEvent()
                {
                    ItemView.Click += (object s, EventArgs e) => {
                        // Clicks on a holder not bound to an adapter item are dropped; the same
                        // check guards the delete button.
                        if (AdapterPosition != RecyclerView.NoPosition)
                        {
                            ItemClickHandler?.Invoke(AdapterPosition);
                        }
                    };

                    _DeleteBtn.Click += (object s, EventArgs e) =>
                    {
                        if (AdapterPosition != RecyclerView.NoPosition)
                        {
                            DeleteClickHandler?.Invoke(AdapterPosition);
                        }
                    };
                }

                /// <summary>
                /// Calls to the holder's SetPadding, including the zero padding from the group's
                /// binding delegate, leave the card's PaddingX and PaddingY in place.
                /// </summary>
                public override void SetPadding(int left, int top, int right, int bottom)
                {
                    // Ignore
                }
            }
        }

        /// <summary>
        /// Entries parallel to _List: index i here always describes _List[i], which Add, Remove and
        /// Reset rely on.
        /// </summary>
        private InputCollection _Collection = new InputCollection();
        /// <summary>
        /// Enumeration yields the entries, not the bound source objects.
        /// </summary>
        public IEnumerator<InputData> GetEnumerator() { return _Collection.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _Collection.GetEnumerator(); }
        #region Field Implementation

        #region Public Properties

        /// <summary>
        /// The bound source list; after the List setter runs it is never null, since a null value
        /// is replaced by an empty list.
        /// </summary>
        private IList _List;
        public virtual IList List
        {
            get { return _List; }
            set
            {
                // Rebuilding starts from an empty collection, so assigning List discards every
                // previous entry, including any changed HasDelete or Enabled state.
                _Collection.Clear();

                IList temp = value ?? new List<object>();
                foreach (object n in temp)
                {
                    // Every element must expose all four configured properties; the description
                    // and resource go through ToString, while a from- or to-date that is not a
                    // DateTime counts as missing.
                    Type type = n.GetType();

                    string desc = type.GetProperty(DescriptionPropertyName).GetValue(n)?.ToString();
                    // Each date is formatted on its own and joined with " - ", so a missing
                    // to-date leaves a trailing " - " and two missing dates give just " - ".
                    string date = string.Concat((type.GetProperty(FromDatePropertyName).GetValue(n) as DateTime?)?.ToString(DateFormat),
                        " - ", (type.GetProperty(ToDatePropertyName).GetValue(n) as DateTime?)?.ToString(DateFormat));
                    string reso = type.GetProperty(ResourcePropertyName).GetValue(n)?.ToString();
                    // New entries take their delete state from the group's current Enabled.
                    _Collection.Add(new ActionInputData(this, n, desc, date, reso) { HasDelete = this.Enabled });
                }

                _List = temp;
                // A single "List" notification covers the whole rebuild rather than one per
                // element.
                OnViewPropertyChanged($"{nameof(List)}");
            }
        }

        /// <summary>
        /// Hides the base indexer so callers index the entries directly.
        /// </summary>
        public virtual new InputData this[int index] { get { return _Collection[index]; } }

        public virtual int Count { get { return _Collection.Count; } }

        #endregion

        #region Immutable Properties
        /// <summary>
        /// Names of the properties read by reflection from each bound object; they are fixed at
        /// construction.
        /// </summary>
        public virtual string DescriptionPropertyName { get; }
        public virtual string FromDatePropertyName { get; }
        public virtual string ToDatePropertyName { get; }
        public virtual string ResourcePropertyName { get; }
        #endregion

        #region Observable Properties

        private string _Title;
        public virtual string Title
        {
            get { return _Title; }
            // Assignment happens inside the call, so the raised value is the new one; IsMandatory
            // works the same way.
            set { OnViewPropertyChanged(nameof(Title), _Title = value); }
        }
        private bool _IsMandatory;
        public virtual bool IsMandatory
        {
            get { return _IsMandatory; }
            set { OnViewPropertyChanged(nameof(IsMandatory), _IsMandatory = value); }
        }
        #endregion

        #region Override Properties

        public override bool Enabled
        {
            get { return base.Enabled; }
            // Setting Enabled goes through Editable, so every entry's delete state follows it.
            set { Editable(value); }
        }

        /// <summary>
        /// Group view type; the inner cards use 61.
        /// </summary>
        public override int ItemTypeId { get { return 60; } }

        #endregion

        #endregion
        #region Constructor

        public ActionInputGroupData(string title, string description_property_name,
            string from_date_property_name, string to_date_property_name, string resource_property_name) : base()
        {
            // Assigned to the field directly, so construction raises no Title notification.
            _Title                                  = title;
            DescriptionPropertyName                 = description_property_name;
            FromDatePropertyName                    = from_date_property_name;
            ToDatePropertyName                      = to_date_property_name;
            ResourcePropertyName                    = resource_property_name;

            _Collection.ViewPropertyChanged         += Collection_ViewPropertyChanged;
            _Collection.InputPropertyChanged        += Collection_InputPropertyChanged;
        }

        public ActionInputGroupData(string title, bool mandatory, string description_property_name,
            string from_date_property_name, string to_date_property_name, string resource_property_name) : this(title,
            description_property_name, from_date_property_name, to_date_property_name, resource_property_name)
        {
            // Runs after the chained constructor, so the mandatory flag is also set without a
            // notification.
            _IsMandatory = mandatory;
        }

        #endregion

        #region Public Routine

        /// <summary>
        /// Binds clones rather than the caller's objects, so edits made through this group do not
        /// reach the original list.
        /// </summary>
        public virtual void SetList<TSource>(List<TSource> collection) where TSource : ICloneable<TSource>
        {
            List = collection.ToList(x => x.Clone());
        }

        /// <summary>
        /// Reads the same four properties as the List setter and appends to both the bound list and
        /// the entries, keeping their indexes aligned.
        /// </summary>
        public virtual void Add(object item)
        {
            Type type = item.GetType();

            string desc = type.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
            string date = string.Concat((type.GetProperty(FromDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat),
                " - ", (type.GetProperty(ToDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat));
            string reso = type.GetProperty(ResourcePropertyName).GetValue(item)?.ToString();
            // The bound list must already be set through List or SetList, since this appends to
            // it.
            _List.Add(item);
            _Collection.Add(new ActionInputData(this, item, desc, date, reso) { HasDelete = this.Enabled });

            OnViewPropertyChanged(nameof(Add));
        }

        public virtual void Remove(object item)
        {
            // The item must be in the bound list, matched by IList.IndexOf; its index removes the
            // matching entry too.
            int index = _List.IndexOf(item);
            _List.RemoveAt(index);
            _Collection.RemoveAt(index);

            OnViewPropertyChanged(nameof(Remove));
        }

        /// <summary>
        /// Rebuilds the entry for an object already in the list, such as one edited in place, while
        /// keeping the old entry's HasDelete and Enabled.
        /// </summary>
        public virtual void Reset(object item)
        {
            // The object must be found in the bound list; its index selects the entry to replace.
            int index = _List.IndexOf(item);

            Type type = item.GetType();

            string desc = type.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
            string date = string.Concat((type.GetProperty(FromDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat),
                " - ", (type.GetProperty(ToDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat));
            string reso = type.GetProperty(ResourcePropertyName).GetValue(item)?.ToString();
            // The old entry is read before it is overwritten, so its HasDelete and Enabled carry
            // over to the new entry.
            var temp = (ActionInputData)_Collection[index];
            _Collection[index] = new ActionInputData(this, item, desc, date, reso) { HasDelete = temp.HasDelete, Enabled = temp.Enabled };

            OnViewPropertyChanged(nameof(Reset));
        }

        /// <summary>
        /// Turns each entry's delete button on or off first, then stores the group's own Enabled
        /// state.
        /// </summary>
        public virtual void Editable(bool value)
        {
            // Every element of the collection is cast to ActionInputData, which holds because all
            // three adding paths create that type.
            foreach (ActionInputData n in this)
            {
                n.HasDelete = value;
            }
            base.Enabled = value;
        }

        /// <summary>
        /// The bound list must be a List&lt;TSource&gt;, as SetList produces; each element is
        /// cloned so callers get copies.
        /// </summary>
        public virtual List<TSource> CloneList<TSource>() where TSource : ICloneable<TSource>
        {
            return ((List<TSource>)List).ToList(x => x.Clone());
        }
        #endregion

        #region IInputData Events
        public override UIInputViewHolder OnCreateViewHolder(ViewGroup view)
        {
            // The parent must be a RecyclerView, because the group cell shares that list's
            // recycled view pool.
            return new UIActionGroupViewHolder((RecyclerView)view);
        }

        public override void OnViewHolderBinding(RecyclerView.ViewHolder view, string property_name)
        {
            UIActionGroupViewHolder holder = (UIActionGroupViewHolder)view;
            // Any click on the group's add button is reported as an "Add" input change; creating
            // the new item is left to whoever handles that notification.
            holder.ItemClickHandler = p =>
            {
                OnInputPropertyChanged("Add");
            };
            // Every inner row uses view type 61, so creating a holder from the first entry fits
            // all rows; the adapter only creates holders when Count is above zero, so the
            // collection is not empty then.
            holder.GetItemViewTypeDelegate = p => { return 61; };
            holder.OnCreateViewHolderDelegate = (v, t) => { return _Collection.First().OnCreateViewHolder(v); };
            holder.OnViewHolderBindingDelegate = UIInputGroupViewHolder_OnViewHolderBindingDelegate;
            holder.SetTitleText(Title, IsMandatory);
            // Count is copied at bind time; when entries change, the group cell's Count and inner
            // rows refresh only when the group cell is bound again.
            holder.Count = _Collection.Count;
            holder.Enabled = Enabled;
        }

        #endregion
        /// <summary>
        /// Binds inner row position to the entry at the same index; the null property name asks the
        /// entry for a full bind.
        /// </summary>
        private void UIInputGroupViewHolder_OnViewHolderBindingDelegate(RecyclerView.ViewHolder view, int position)
        {
            UIInputViewHolder holder = (UIInputViewHolder)view;
            _Collection[position].OnViewHolderBinding(holder, null);
            holder.SetPadding(0, 0, 0, 0);
        }

        /// <summary>
        /// Re-raises an entry's view change with its index in the name, for example position 2 and
        /// HasDelete give "2:HasDelete".
        /// </summary>
        private void Collection_ViewPropertyChanged(object sender, InputData item, int position, PropertyChangedEventArgs e)
        {
            OnViewPropertyChanged(string.Format("{0}:{1}", position, e.PropertyName));
        }

        /// <summary>
        /// Input changes from entries, such as "Click" or "Delete", are forwarded with the entry
        /// itself so listeners can reach its Source.
        /// </summary>
        private void Collection_InputPropertyChanged(object sender, InputData item, int position, PropertyChangedEventArgs e)
        {
            OnInputPropertyChanged(item, e.PropertyName);
        }
    }
}
