/*
 * Turns an arbitrary list of objects into a group of editable rows. Each element is read by
 * reflection, through four configured property names, into a description, a date-range subtitle
 * and a resource string, and is wrapped as an ActionInputData child. The group's view holder hosts
 * a nested RecyclerView, and OnViewHolderBinding points that list's adapter delegates at the child
 * collection. The add button and the row and delete buttons only raise input-property-changed
 * events ("Add", "Click", "Delete"); the list itself changes only through List, Add, Remove and
 * Reset. _List and _Collection are kept index-aligned by those methods, and Enabled switches the
 * delete flag on every child.
 */
using Android.Framework.Core.Extension;
using Android.Text;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.App;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using Plugin.DeviceInfo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TELNORO.Style.Android.UIKit.UInputDataCollection
{

    /// <summary>
    /// The indexer, Count and enumeration expose the child ActionInputData rows, not the source
    /// objects held in List.
    /// </summary>
    public class ActionInputGroupData : InputData, IReadOnlyList<InputData>
    {

        /// <summary>
        /// Setting List rebuilds every child from scratch. A null value builds no children but is
        /// still stored as null in _List. Every element must have public properties with the four
        /// configured names, because GetProperty's result is used without a check.
        /// </summary>
        public IList List
        {
            get => _List;
            set
            {
                _Collection.Clear();
                var list = value ?? new List<object>();
                foreach (var item in list)
                {
                    var type = item.GetType();
                    var des = type.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
                    // Each date is formatted with DateFormat only when the property value is a
                    // DateTime; otherwise it adds an empty string. A missing end date gives
                    // "<start> - ", and with both missing the subtitle is " - ".
                    var subtitle = ((type.GetProperty(FromDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat)) + " - " + ((type.GetProperty(ToDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat));
                    var user = type.GetProperty(ResourcePropertyName).GetValue(item)?.ToString();
                    // New rows take the group's current Enabled value as HasDelete, so a disabled
                    // group adds rows without delete enabled.
                    _Collection.Add(new ActionInputData(this, item, des, subtitle, user) { HasDelete = Enabled });
                }
                // _List is assigned only after the children are built, and a single notification
                // is raised for the whole replacement.
                _List = value;
                OnViewPropertyChanged(nameof(List));
            }
        }
        private IList _List;
        public InputData this[int index] => _Collection[index];
        public int Count => _Collection.Count;

        /// <summary>
        /// These names are read by reflection from every element. They are set once in the
        /// constructor and cannot change afterwards.
        /// </summary>
        public string DescriptionPropertyName { get; }
        public string FromDatePropertyName { get; }
        public string ToDatePropertyName { get; }
        public string ResourcePropertyName { get; }

        public string Title
        {
            get => _Title;
            // The assignment runs while the argument is evaluated, so _Title already holds the new
            // value when the notification fires.
            set => this.OnViewPropertyChanged(nameof(Title), _Title = value);
        }
        private string _Title;

        public virtual bool IsMandatory
        {
            get => _IsMandatory;
            set => this.OnViewPropertyChanged(nameof(IsMandatory), _IsMandatory = value);
        }
        private bool _IsMandatory;

        /// <summary>
        /// Setting Enabled goes through Editable so that each child's HasDelete follows the group
        /// state before base.Enabled changes.
        /// </summary>
        public override bool Enabled
        {
            get => base.Enabled;
            set => Editable(value);
        }

        /// <summary>
        /// This differs from the child rows' ItemTypeId (0x3D), so the group and its rows are
        /// separate view types.
        /// </summary>
        public override int ItemTypeId => 0x3C;

        public const string DateFormat = "dd-MM-yyyy";

        /// <summary>
        /// These are the child rows, kept in the same order as _List. Their change events are
        /// re-raised by the group through the handlers subscribed in the constructor.
        /// </summary>
        private InputCollection _Collection = new();

        public ActionInputGroupData(string title, string description_property_name, string from_date_property_name, string to_date_property_name, string resource_property_name)
        {
            _Title = title;
            DescriptionPropertyName = description_property_name;
            FromDatePropertyName = from_date_property_name;
            ToDatePropertyName = to_date_property_name;
            ResourcePropertyName = resource_property_name;

            _Collection.ViewPropertyChanged += Collection_ViewPropertyChanged;
            _Collection.InputPropertyChanged += Collection_InputPropertyChanged;
        }

        /// <summary>
        /// The mandatory flag is written to the field directly, so no change notification is raised
        /// during construction.
        /// </summary>
        public ActionInputGroupData(string title, bool mandatory, string description_property_name, string from_date_property_name, string to_date_property_name, string resource_property_name) : this(title, description_property_name, from_date_property_name, to_date_property_name, resource_property_name)
        {
            _IsMandatory = mandatory;
        }

        /// <summary>
        /// List receives clones made by each element's Clone, so later Add, Remove and Reset calls
        /// act on those copies and not on the caller's objects.
        /// </summary>
        public void SetList<TSource>(List<TSource> collection) where TSource : ICloneable<TSource>
        {
            List = collection.ToList(x => x.Clone());
        }

        /// <summary>
        /// Requires List to have been set to a non-null list. The item is appended to _List and
        /// _Collection in the same step, which keeps their indices matched for Remove and Reset.
        /// </summary>
        public void Add(object item)
        {
            var type = item.GetType();
            var des = type.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
            var subtitle = ((type.GetProperty(FromDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat)) + " - " + ((type.GetProperty(ToDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat));
            var user = type.GetProperty(ResourcePropertyName).GetValue(item)?.ToString();
            _List.Add(item); _Collection.Add(new ActionInputData(this, item, des, subtitle, user) { HasDelete = Enabled });
            OnViewPropertyChanged(nameof(Add));
        }
        
        /// <summary>
        /// The index is found in _List and the same index is removed from _Collection. This depends
        /// on both having stayed aligned, and the item is expected to be present.
        /// </summary>
        public void Remove(object item)
        {
            var index = _List.IndexOf(item);
            _List.RemoveAt(index); _Collection.RemoveAt(index);
            OnViewPropertyChanged(nameof(Remove));
        }
        /// <summary>
        /// Rebuilds the row for an item already in the list, after its properties have been changed
        /// in place. _List is left as it is, and the new row copies HasDelete and Enabled from the
        /// row it replaces.
        /// </summary>
        public void Reset(object item)
        {
            var index = _List.IndexOf(item);
            var type = item.GetType();
            var des = type.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
            var subtitle = ((type.GetProperty(FromDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat)) + " - " + ((type.GetProperty(ToDatePropertyName).GetValue(item) as DateTime?)?.ToString(DateFormat));
            var user = type.GetProperty(ResourcePropertyName).GetValue(item)?.ToString();
            var old = (ActionInputData)_Collection[index];
            _Collection[index] = new ActionInputData(this, item, des, subtitle, user) { HasDelete = old.HasDelete, Enabled = old.Enabled };
            OnViewPropertyChanged(nameof(Reset));
        }

        /// <summary>
        /// Every child is cast to ActionInputData, which holds because only that type is ever added
        /// to _Collection.
        /// </summary>
        public void Editable(bool value)
        {
            foreach (ActionInputData item in this)
                item.HasDelete = value;
            base.Enabled = value;    
        }

        /// <summary>
        /// The cast expects List to hold a List&lt;TSource&gt;, as SetList supplies, and each
        /// element is cloned again on the way out.
        /// </summary>
        public List<TSource> CloneList<TSource>() where TSource : ICloneable<TSource> => ((List<TSource>)List).ToList(x => x.Clone());

        /// <summary>
        /// The parent is cast to RecyclerView so its recycled view pool can be shared with the
        /// nested list.
        /// </summary>
        public override InputData.InputViewHolder OnCreateViewHolder(global::Android.Views.ViewGroup view)
        {
            return new ActionGroupViewHolder((RecyclerView)view);
        }

        /// <summary>
        /// Delegates are reassigned on every bind, so a recycled holder always reads from the group
        /// it is currently showing.
        /// </summary>
        public override void OnViewHolderBinding(RecyclerView.ViewHolder holder, string property_name)
        {
            var group = (ActionGroupViewHolder)holder;
            group.ItemClickHandler = (p) =>
            {
                // Tapping add only raises "Add"; the group inserts nothing itself.
                OnInputPropertyChanged(nameof(Add));
            };
            group.GetItemViewTypeDelegate = (p) =>
            {
                // Every row uses one view type, equal to ActionInputData.ItemTypeId.
                return 0x3D;
            };
            group.OnCreateViewHolderDelegate = (v, t) =>
            {
                // Holder creation is delegated to the first child. The adapter asks for holders
                // only when Count, and so _Collection, is non-empty.
                return _Collection.First().OnCreateViewHolder(v);
            };
            group.OnViewHolderBindingDelegate = InputGroupViewHolder_OnViewHolderBindingDelegate;
            // Setting Count hides the nested list when it is zero and refreshes its adapter, so it
            // must come after the delegates are in place.
            group.SetTitleText(Title, IsMandatory); group.Count = _Collection.Count; group.Enabled = Enabled;
        }

        private void InputGroupViewHolder_OnViewHolderBindingDelegate(RecyclerView.ViewHolder holder, int position)
        {
            var item = (InputViewHolder)holder;
            // A default property name is passed, so the child binds all of its fields.
            _Collection[position].OnViewHolderBinding(holder, default);
            item.SetPadding(0, 0, 0, 0);
        }

        private void Collection_ViewPropertyChanged(object sender, InputData item, int position, PropertyChangedEventArgs e)
        {
            // The child's position is added to the property name, so a HasDelete change on the
            // third row is raised as "2:HasDelete".
            OnViewPropertyChanged($"{position}:{e.PropertyName}");
        }

        private void Collection_InputPropertyChanged(object sender, InputData item, int position, PropertyChangedEventArgs e)
        {
            // The child item is passed along, so listeners can tell which row raised "Click" or
            // "Delete".
            OnInputPropertyChanged(item, e.PropertyName);
        }

        #region Implement

        public IEnumerator<InputData> GetEnumerator()
        {
            return _Collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Collection.GetEnumerator();
        }

        #endregion

        #region ViewHolder

        /// <summary>
        /// Holds a title, an add button and a nested vertical RecyclerView. The nested adapter
        /// calls delegates that the owning group supplies on each bind.
        /// </summary>
        public class ActionGroupViewHolder : InputViewHolder
        {

            public static readonly int ItemSpacingX = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(10);
            public static readonly int ItemSpacingY = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(10);
            public static readonly int ChildSpacingY = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(5);

            private UITextLabel _TitleLabel;
            private UITextButton _AddBtn;
            private RecyclerView _InputRV;
            private global::Android.Framework.Core.UIKit.UIRecyclerViewAdapter _InputAdapter;
            private int _Count;
            /// <summary>
            /// Returns null for a position that has no laid-out holder, as
            /// FindViewHolderForAdapterPosition does.
            /// </summary>
            public RecyclerView.ViewHolder this[int index] => _InputRV.FindViewHolderForAdapterPosition(index);

            public int Count { get => _Count; set => SetCount(value); }
            public string TitleText => _TitleLabel.Text;
            /// <summary>
            /// Only the add button follows this flag; row enablement is handled by each child.
            /// </summary>
            public bool Enabled { get => _AddBtn.Enabled; set => _AddBtn.Enabled = value; }
            public global::Android.Framework.Core.UIKit.UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }
            public global::Android.Framework.Core.UIKit.UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }
            public global::Android.Framework.Core.UIKit.UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBindingDelegate { get; set; }
            public Action<int> ItemClickHandler { get; set; }

            public ActionGroupViewHolder(RecyclerView view) : base(view.Context)
            {
                // Sharing the outer list's pool lets row holders be reused across groups.
                _InputRV.SetRecycledViewPool(view.GetRecycledViewPool());
            }

            protected override void InitLayout(global::Android.Content.Context context)
            {
                var k = (ConstraintLayout)ItemView;
                _TitleLabel = new(context);
                _InputRV = new(context);
                _InputAdapter = new();
                _AddBtn = UIThemeButton.ThemeSolidIconHover(context, "\uf055");


                k.SetWidthMatchParentHeightWrapContent();

                _TitleLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());
                _TitleLabel.Typeface = global::Android.Graphics.Typeface.DefaultBold;
                _TitleLabel.TextSize = 14;

                _AddBtn.TextSize = 18;

                // RecycleChildrenOnDetach returns rows to the shared pool when the nested list
                // detaches.
                _InputRV.SetLayoutManager(new LinearLayoutManager(k.Context, RecyclerView.Vertical, false) { RecycleChildrenOnDetach = true }); _InputRV.SetItemAnimator(new DefaultItemAnimator());
                _InputRV.SetAdapter(_InputAdapter); _InputRV.SetItemViewCacheSize(20);
                // The nested list takes no focus and does not split touches, so taps on rows are
                // not shared between them.
                _InputRV.FocusableInTouchMode = _InputRV.Focusable = _InputRV.MotionEventSplittingEnabled = false; _InputRV.HasFixedSize = true;

                k.AddView(_TitleLabel, _AddBtn, _InputRV);
            }

            protected override void InitConstraint()
            {
                // These ids let ConstraintLayout resolve the relations set below; they only need
                // to be distinct within this item view.
                ItemView.Id = 0x64;
                _TitleLabel.Id = 0x65;
                _AddBtn.Id = 0x66;
                _InputRV.Id = 0x67;

                // The title stretches from the left edge to the add button, keeping ItemSpacingX
                // between them.
                _TitleLabel.SetHeightWrapContent().LeftToLeft(ItemView).TopToTop(ItemView).RightToLeft(_AddBtn);
                _TitleLabel.SetMarginRight(ItemSpacingX);
                _AddBtn.SetHeightWrapContent().TopToTop(ItemView).RightToRight(ItemView);
                // The nested list spans the full width below the title, with TitleSpacing above
                // it.
                _InputRV.SetHeightWrapContent().LeftToLeft(ItemView).TopToBottom(_TitleLabel).RightToRight(ItemView);
                _InputRV.SetMarginTop(TextInputData.TextInputViewHolder.TitleSpacing);
            }

            protected override void InitEvent()
            {
                _AddBtn.Click += AddBtn_Click;
                // The lambdas read the delegate properties when they are called, so the group can
                // set them after construction. They must be set before the adapter first asks for
                // data, because Invoke is called without a null check.
                _InputAdapter.ItemCountDelegate = () => { return Count; };
                _InputAdapter.GetItemViewTypeDelegate = (p) => { return GetItemViewTypeDelegate.Invoke(p); };
                _InputAdapter.OnCreateViewHolderDelegate = (v, t) => { return OnCreateViewHolderDelegate.Invoke(v, t); };
                _InputAdapter.OnViewHolderBinding += (v, p) => { OnViewHolderBindingDelegate.Invoke(v, p); };
            }

            private void AddBtn_Click(object sender, EventArgs e)
            {
                // AdapterPosition is -1 when the holder is not bound to a position, and such
                // clicks are ignored.
                if (AdapterPosition != -1)
                    ItemClickHandler?.Invoke(AdapterPosition);
            }

            private void SetCount(int value)
            {
                // A count of zero collapses the nested list with Gone, so it takes no space under
                // the title.
                _Count = value; _InputRV.Visibility = (value == 0) ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible; ; _InputAdapter.NotifyDataSetChanged();
            }

            public override void OnViewAttachedToWindow()
            {
                // Reattaching refreshes every row so they reflect the current child state.
                NotifyDataSetChanged();
            }

            public void SetTitleText(string value, bool mandatory)
            {
                // A mandatory title is prefixed with a red asterisk rendered from HTML in compact
                // mode; otherwise the plain text is set.
                if (!mandatory)
                    _TitleLabel.Text = value;
                else _TitleLabel.SetText(global::Android.Text.Html.FromHtml("<span style=\"color:red\">*</span> " + value, FromHtmlOptions.ModeCompact), TextView.BufferType.Normal);
            }

            public void NotifyItemChanged(int position)
            {
                _InputAdapter.NotifyItemChanged(position);
            }

            public void NotifyDataSetChanged()
            {
                _InputAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// One row per source object. Source is kept so that RemoveFromParent can find the matching
        /// index in the parent's list.
        /// </summary>
        public class ActionInputData : InputData
        {
            public ActionInputGroupData Parent { get; }
            public object Source { get; }
            public string Description { get; }
            public string Subtitle { get; }
            public string Resource { get; }
            public bool HasDelete { get => _HasDelete; set => this.OnViewPropertyChanged(nameof(HasDelete), _HasDelete = value); }
            public override int ItemTypeId => 0x3D;
            /// <summary>
            /// Rows start with delete enabled until the group sets HasDelete from its Enabled
            /// state.
            /// </summary>
            private bool _HasDelete = true;
            public ActionInputData(ActionInputGroupData parent, object source, string description, string subtitle, string resource)
            {
                Parent = parent;
                Source = source;
                Description = description;
                Subtitle = subtitle;
                Resource = resource;
            }

            public override InputViewHolder OnCreateViewHolder(global::Android.Views.ViewGroup view)
            {
                return new ActionInputViewHolder(view.Context);
            }

            /// <summary>
            /// Null description and resource values show "-"; the subtitle always has at least " -
            /// " from the group.
            /// </summary>
            public override void OnViewHolderBinding(RecyclerView.ViewHolder holder, string property_name)
            {
                var action = (ActionInputViewHolder)holder;
                action.ItemClickHandler = (p) =>
                {
                    OnInputPropertyChanged("Click");
                };
                action.DeleteClickHandler = (p) =>
                {
                    OnInputPropertyChanged("Delete");
                };
                action.DescriptionText = Description ?? "-";
                action.SubtitleText = Subtitle ?? "-";
                action.UserText = Resource ?? "-";
                action.HasDelete = HasDelete;
                action.Enabled = Enabled;
            }

            /// <summary>
            /// Goes through the parent, so _List and _Collection shrink together.
            /// </summary>
            public void RemoveFromParent()
            {
                Parent.Remove(Source);
            }

            /// <summary>
            /// Lays out the description at the top left with the delete button at the top right,
            /// and the subtitle and resource on a single line beneath.
            /// </summary>
            public class ActionInputViewHolder : InputViewHolder
            {
                public static readonly int PaddingX = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(12);
                public static readonly int PaddingY = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(15);
                public static readonly int ItemSpacingX = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(10);
                public static readonly int ItemSpacingY = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(12);
                private static readonly int CornerRadius = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(6);
                public static readonly global::Android.Graphics.Color ContentTextColor = UITheme.Color.Content.Text;
                public const int ContentTextSize = 14;
                UITextLabel _DescriptionLabel;
                UITextLabel _SubtitleLabel;
                UITextLabel _UserLabel;
                UITextButton _DeleteBtn;
                public string DescriptionText { get => _DescriptionLabel.Text; set => _DescriptionLabel.Text = value; }
                public string SubtitleText { get => _SubtitleLabel.Text; set => _SubtitleLabel.Text = value; }
                public string UserText { get => _UserLabel.Text; set => _UserLabel.Text = value; }
                /// <summary>
                /// This maps to the delete button's Enabled state, not its visibility, so the
                /// button stays on screen when HasDelete is false.
                /// </summary>
                public bool HasDelete { get => _DeleteBtn.Enabled; set => _DeleteBtn.Enabled = value; }
                public bool Enabled { get => ItemView.Enabled; set => ItemView.Enabled = value; }
                public Action<int> ItemClickHandler { get; set; }
                public Action<int> DeleteClickHandler { get; set; }
                public ActionInputViewHolder(global::Android.Content.Context context) : base(context)
                {
                }
                protected override void InitLayout(global::Android.Content.Context context)
                {
                    var k = (ConstraintLayout)ItemView;
                    _DescriptionLabel = new(context);
                    _SubtitleLabel = new(context);
                    _UserLabel = new(context);
                    _DeleteBtn = UIThemeButton.LightIconHover(context, "\uf2ed", 18, UITheme.Color.Theme);

                    k.SetWidthMatchParentHeightWrapContent();
                    k.SetPadding(PaddingX, PaddingY);
                    k.Background = UIThemeDrawable.SolidRectangleRippleDrawable(CornerRadius, global::Android.Graphics.Color.Rgb(244, 244, 244), UITheme.Color.Button.Ripple);

                    _DescriptionLabel.SetTextColor(ContentTextColor); _DescriptionLabel.TextSize = ContentTextSize;
                    _SubtitleLabel.SetTextColor(ContentTextColor); _SubtitleLabel.SetSingleLine(true); _SubtitleLabel.TextSize = ContentTextSize;
                    _UserLabel.SetPaddingLeft(ItemSpacingX); _UserLabel.SetTextColor(ContentTextColor); _UserLabel.SetSingleLine(true); _UserLabel.TextSize = ContentTextSize;
                    k.AddView(_DescriptionLabel, _SubtitleLabel, _UserLabel, _DeleteBtn);
                }
                protected override void InitConstraint()
                {
                    ItemView.Id = 0x64;
                    _DescriptionLabel.Id = 0x66;
                    _SubtitleLabel.Id = 0x67;
                    _UserLabel.Id = 0x68;
                    _DeleteBtn.Id = 0x69;

                    _DescriptionLabel.SetHeightWrapContent().LeftToLeft(ItemView).TopToTop(ItemView).RightToLeft(_DeleteBtn);
                    _DescriptionLabel.SetMarginRight(ItemSpacingX);
                    // The delete button is wrapped to its content and pinned top-right; the
                    // description fills the space to its left.
                    _DeleteBtn.SetWrapContent().TopToTop(ItemView).RightToRight(ItemView);

                    // The subtitle aligns its top with the resource label and fills the width to
                    // its left, so a long subtitle is cut to one line instead of pushing the
                    // resource off.
                    _SubtitleLabel.SetHeightWrapContent().LeftToLeft(ItemView).TopToTop(_UserLabel).RightToLeft(_UserLabel); _SubtitleLabel.SetMarginRight(ItemSpacingX);
                    // The resource label sits below the description, right-aligned, and its top
                    // fixes the height of the subtitle row.
                    _UserLabel.SetWrapContent().TopToBottom(_DescriptionLabel).RightToRight(ItemView);
                    _UserLabel.SetMarginTop(ItemSpacingY);
                }
                protected override void InitEvent()
                {
                    ItemView.Click += (s, e) =>
                    {
                        // Clicks while the holder has no adapter position (-1) are dropped, as in
                        // the group's add button.
                        if (AdapterPosition != -1)
                            ItemClickHandler?.Invoke(AdapterPosition);
                    };
                    _DeleteBtn.Click += (s, e) =>
                    {
                        if (AdapterPosition != -1)
                            DeleteClickHandler?.Invoke(AdapterPosition);
                    };
                }

                /// <summary>
                /// Row padding therefore comes only from the PaddingX and PaddingY set on the item
                /// view in InitLayout, not from the group's SetPadding(0, 0, 0, 0) call during
                /// binding.
                /// </summary>
                public override void SetPadding(int left, int top, int right, int bottom)
                {
                    // Dont use padding from parent
                }
            }
        }
        #endregion
    }
}
