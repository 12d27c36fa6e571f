/*
 * Shows a searchable picker over a list of arbitrary objects, either as a flat list or as an
 * indented tree built from id and parent-id properties read by reflection, and reports the picked
 * source indexes through OnItemChanged. The controller turns each source object into an Instance,
 * orders tree items depth-first, and keeps two lists: ItemList.List holds every kept item and
 * ItemList.ResultList holds the rows currently shown. The nested activity's adapter reads
 * ResultList for counts, ids, view types and binding, and row taps call back into SelectAt and
 * ExpandAt, which edit ResultList in place and send range notifications. Search text goes through
 * a Filter whose perform handler builds a new row list and whose publish handler swaps it into
 * ResultList and refreshes the whole adapter. Single selection reports and closes on the first
 * tap, while multiple selection collects taps until Submit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Framework.Core;
using Android.Framework.Core.Attribute;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Models;
using TELNORO.Common.Utilities.Service;
using TELNORO.Style.Android.UIKit;
using Java.IO;
using Plugin.DeviceInfo.Abstractions;
using Xamarin.Essentials;
using Filter = TELNORO.Common.Utilities.Service.Filter;

namespace TELNORO.Style.Android
{
    [Navigation(typeof(TreeViewPickerActivity), Idiom.Tablet, Idiom.Phone)]
    public class TreeViewPickerController : ApplicationController, INotifyPropertyChanged
    {
        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Receives source indexes (Instance.Position values), or null after Reset or after Submit
        /// with nothing ticked.
        /// </summary>
        public event Action<int[]> OnItemChanged;

        public String Title
        {
            get => _Title;
            // Stores first and then raises PropertyChanged, so the activity can update its title
            // while shown. The value argument is passed along, but NotifyPropertyChanged does not
            // use it.
            set => NotifyPropertyChanged(nameof(Title), _Title = value);
        }
        private String _Title;

        public String Subtitle
        {
            get => _Subtitle;
            set => NotifyPropertyChanged(nameof(Subtitle), _Subtitle = value);
        }
        private String _Subtitle;

        public UIStyle Style { get; }

        /// <summary>
        /// Set once in the constructor. In List style it is only ever Single or Multiple.
        /// </summary>
        public UISelection Selection { get; }

        /// <summary>
        /// Property names are looked up by reflection on SourceType for every source item.
        /// </summary>
        public String ItemIdPropertyName { get; }

        public String ParentIdPropertyName { get; }

        public String DescriptionPropertyName { get; }

        /// <summary>
        /// Indexes into List of items that start ticked. Out-of-range indexes are skipped by
        /// ElementAtOrDefault.
        /// </summary>
        public Int32[] ItemSelectedPosition { get; }

        /// <summary>
        /// Indexes into List of items that are left out of the picker entirely.
        /// </summary>
        public Int32[] ItemDisabledPosition { get; }

        public Boolean IsMultiSelection { get; }

        public Boolean AllowResetValue { get; }

        public IList List { get; }

        /// <summary>
        /// Runtime type of the first element, which is used for all reflection lookups. It is null
        /// when List is null or empty.
        /// </summary>
        public Type SourceType { get; }

        /// <summary>
        /// Number of distinct tree levels. It is 0 in List style and before loading, because
        /// _TreeList is only filled for TreeView.
        /// </summary>
        public Int32 MaxTreeLevel => _TreeList.Count;
        #endregion

        #region Variable
        private Filter _Filter;
        #endregion

        #region Event Handlers
        public FilterList<Instance> ItemList { get; private set; } = new FilterList<Instance>();

        /// <summary>
        /// Tree items grouped by TreeLevel, with index 0 holding the roots. The tree search walks
        /// it from the deepest level up.
        /// </summary>
        private List<List<Instance>> _TreeList = new List<List<Instance>>();
        #endregion

        #region Constructor
        public TreeViewPickerController(UIStyle style, UISelection selection, String item_id_property_name, String parent_id_property_name, String description_property_name, IList list, Int32[] position = null, Int32[] disabled_position = null, Boolean reset = false)
        {
            Style = style;
            // In List style the parent-aware modes reduce to plain ones, so MultipleWithParent
            // becomes Multiple and SingleWithParent becomes Single. TreeView keeps the requested
            // mode.
            Selection = Style == UIStyle.List ? (selection == UISelection.Multiple || selection == UISelection.MultipleWithParent ? UISelection.Multiple : UISelection.Single) : selection;
            ItemIdPropertyName = item_id_property_name;
            // Null in List style. It is not read then, because only CreateTreeViewInstance uses
            // it.
            ParentIdPropertyName = Style == UIStyle.List ? null : parent_id_property_name;
            DescriptionPropertyName = description_property_name;
            List = list;
            // All elements are assumed to share the first element's type, since every reflection
            // lookup goes through this one Type.
            SourceType = List?.Cast<object>().ElementAtOrDefault(0)?.GetType();
            ItemSelectedPosition = position;
            ItemDisabledPosition = disabled_position;
            IsMultiSelection = Selection == UISelection.Multiple || Selection == UISelection.MultipleWithParent;
            AllowResetValue = reset;
        }
        #endregion

        #region Method
        protected override void ViewCreate(Bundle bundle)
        {
            base.ViewCreate(bundle);
            // The perform handler depends on Style, while publishing is shared. Both handlers read
            // the lists built in ControllerLoaded.
            _Filter = new Filter(500);
            if (Style == UIStyle.List) _Filter.OnPerformFilter += Filter_OnPerformFilter;
            else _Filter.OnPerformFilter += TreeViewFilter_OnPerformFilter;
            _Filter.OnPublishResult += Filter_OnPublishResult;
        }

        /// <summary>
        /// Builds the Instance lists once the controller is loaded and then refreshes the activity.
        /// The work runs inside ConEx.ExceptionTaskAsync, which receives the activity and this
        /// method.
        /// </summary>
        protected override async void ControllerLoaded()
        {
            await ConEx.ExceptionTaskAsync(() =>
            {
                if (Style == UIStyle.List)
                {
                    // Select Position
                    var item_list = Enumerable.Range(0, List.Count).Select(x => CreateInstance(x)).ToList();
                    // Selection is applied by list index before anything is removed, so index x is
                    // still the item whose Position is x.
                    ItemSelectedPosition?.ForEach(x => item_list.ElementAtOrDefault(x)?.Set(v => v.Selected, true));
                    // Disabled items are removed rather than shown disabled. Position stays
                    // unchanged, so results still map to source indexes.
                    ItemDisabledPosition?.ForEach(x => item_list.Remove(item_list.FirstOrDefault(v => v.Position == x)));
                    ItemList.List = item_list;
                }
                else
                {
                    var item_list = Enumerable.Range(0, List.Count).Select(x => CreateTreeViewInstance(x)).ToList();
                    // Same selection and removal rules as the List branch, applied before the tree
                    // links are computed, so removed items take no part in the tree.
                    ItemSelectedPosition?.ForEach(x => item_list.ElementAtOrDefault(x)?.Set(v => v.Selected, true));
                    ItemDisabledPosition?.ForEach(x => item_list.Remove(item_list.FirstOrDefault(v => v.Position == x)));
                    foreach (var item in item_list)
                    {
                        // Depth is the number of ancestors found in the list. An item whose parent
                        // is missing gets level 0 and becomes a root.
                        item.TreeLevel = GetTreeLevel(item_list, item.ParentId);
                        // GetChild yields every descendant, so ChildCount counts the whole subtree
                        // before Child is cut to direct children. For A with child B and
                        // grandchild C, A.ChildCount is 2 and A.Child is [B].
                        item.Child = GetChild(item_list, item).ToList();
                        item.ChildCount = item.Child.Count;
                        item.Child = item.Child.Where(v => v.ParentId == item.ItemId).ToList();
                    }
                    // Pre-order ordering puts each item's whole subtree directly after it.
                    ItemList.List = OrderAsAscending(item_list).ToList();
                    // Grouping by TreeLevel gives one list per depth, in ascending depth.
                    _TreeList = ItemList.List.GroupBy(x => x.TreeLevel).OrderBy(x => x.Key).Select(x => x.ToList()).ToList();
                }
                // Id is the item's index in the full ordered list. Because subtrees are
                // contiguous, an item's descendants hold Ids Id+1 through Id+ChildCount, which
                // ExpandAt relies on when collapsing. Ids are also the adapter's stable ids.
                ItemList.List.ForEach((x, i) => x.Id = i);
                // Shown rows start as a copy of every item, fully expanded, because
                // Instance.Expanded defaults to true.
                ItemList.ResultList = ItemList.List.ToList();

                // Posted to the UI thread because adapter notifications must run there.
                RunOnUiThread(() => IUIActivity.NotifyDataSetChanged());
            }, Activity, System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Has no effect in single mode, where SelectAt has already reported and closed.
        /// </summary>
        public void Submit()
        {
            if (!IsMultiSelection) return;
            // Reads from ItemList.List rather than ResultList, so ticks on rows hidden by a search
            // or a collapse still count.
            var result = ItemList.List.Where(x => x.Selected).Select(x => x.Position).ToArray();
            OnItemChanged?.Invoke(result.Length == 0 ? null : result);
            UIActivity?.PopOrFinishActivity();
        }

        public void Reset()
        {
            // Without AllowResetValue the Clear bar is hidden, and this guard also stops any other
            // caller.
            if (!AllowResetValue) return;
            OnItemChanged?.Invoke(null);
            UIActivity?.PopOrFinishActivity();
        }

        /// <summary>
        /// position is a row index into ResultList, and what gets reported is the Instance's source
        /// Position. The row holder has already flipped its own icon, so no adapter notification is
        /// sent.
        /// </summary>
        public void SelectAt(Int32 position)
        {
            var instance = ItemList.ResultList[position];
            instance.Selected = !instance.Selected;
            // In single mode every tap reports that item and closes, whatever the toggled Selected
            // value is.
            if (!IsMultiSelection)
            {
                OnItemChanged?.Invoke(new Int32[] { instance.Position });
                UIActivity?.PopOrFinishActivity();
            }
        }

        public void ExpandAt(Int32 position)
        {
            // List rows have no children, so only TreeView can expand or collapse.
            if (Style != UIStyle.TreeView) return;
            var instance = ItemList.ResultList[position];
            instance.Expanded = !instance.Expanded;
            // Leaf rows only flip the flag. This also applies to rows whose direct children were
            // all removed as disabled.
            if (instance.Child.Count == 0) return;
            if (!instance.Expanded)
            {
                // Collapse child
                var max_id = instance.Id + instance.ChildCount;
                var pos = ItemList.ResultList.FindIndex(x => x.Id > instance.Id);
                var count = ItemList.ResultList.FindLastIndex(x => x.Id > instance.Id && x.Id <= max_id) - pos + 1;
                ItemList.ResultList.RemoveRange(pos, count);
                IUIActivity?.NotifyItemRangeRemoved(pos, count);
            }
            else
            {
                // Expand child
                var data = GetVisibleItem(instance).Where(x => x.Included).ToList();
                // The children are inserted directly after the parent's row.
                var index = ItemList.ResultList.IndexOf(instance) + 1;
                ItemList.ResultList.InsertRange(index, data);
                IUIActivity?.NotifyItemRangeInserted(index, data.Count);
            }
        }

        public void SearchResult(String text)
        {
            // Each text change goes to the shared Filter, which later calls the perform handler
            // and then the publish handler.
            _Filter.InvokeFilterWithInterval(text);
        }

        protected virtual void NotifyPropertyChanged(String property_name, Object value = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
        }

        private Object Filter_OnPerformFilter(Object sender, DataFilterEventArgs e)
        {
            // Only the query is lowered here, and HasTextContain receives the Description as
            // stored.
            var text = ((String)e.Constraint)?.ToLower();
            // Blank text returns ItemList.List itself, so after publishing ResultList refers to
            // the same list object as List.
            return !text.IsNullOrWhiteSpace() ? ItemList.List.Where(x => HasTextContain(text, x.Description)).ToList() : ItemList.List;
        }

        /// <summary>
        /// Marks which items a tree search keeps through Included, then returns the visible rows of
        /// the kept roots, honouring each item's Expanded flag.
        /// </summary>
        private Object TreeViewFilter_OnPerformFilter(Object sender, DataFilterEventArgs e)
        {
            var text = ((String)e.Constraint)?.ToLower();
            IEnumerable<Instance> result = null;

            if (text.IsNullOrWhiteSpace())
            {
                // A blank query restores every item and starts again from the roots.
                ItemList.List.ForEach(x => x.Included = true);
                result = _TreeList.FirstOrDefault();
            }
            else
            {
                // Everything is first excluded, and only items gathered below are included again.
                ItemList.List.ForEach(x => x.Included = false);
                var filter = new List<Instance>();
                // Levels are scanned deepest first, so the deeper matches are already in filter
                // when a level's matches are checked for matched children two lines below.
                for (int i = _TreeList.Count; i > 0; i--)
                {
                    var filter_text = _TreeList[i - 1].Where(x => HasTextContain(text, x.Description));
                    filter = filter.Concat(filter_text).ToList();

                    // Below the root level, every ancestor of a match is added so the match can be
                    // reached from a root.
                    if (i != 1) filter_text.ForEach(x => GetParent(ItemList.List, x).ForEach(v => filter.Add(v)));
                    // Above the deepest level, a match with no direct child already in filter
                    // brings its whole subtree. Example: if parent P and its child C1 both match
                    // but sibling C2 does not, C1 is already in filter, so C2 stays hidden. If
                    // only P matched, C1 and C2 would both be added.
                    if (i != _TreeList.Count) filter_text.Where(x => !filter.Any(v => v.ParentId == x.ItemId)).ForEach(x => GetChild(ItemList.List, x).ForEach(v => filter.Add(v)));
                }
                // Ancestors can be added once per matching descendant, so duplicates are dropped
                // before marking.
                filter = filter.Distinct().ToList();
                filter.ForEach(x => x.Included = true);
                
                // Roots are taken in Id order, which is their display order.
                result = filter.Where(x => x.TreeLevel == 0).OrderBy(x => x.Id);
            }

            // Null occurs only when the tree is empty. The publish handler turns it into an empty
            // list.
            if (result == default) return null;
            // Each root becomes itself followed by its visible, included descendants if it is
            // expanded, or itself alone if collapsed. The per-root sequences are joined into one
            // row list.
            return result.Select(x =>
            {
                if (x.Expanded) return new Instance[] { x }.Concat(GetVisibleItem(x).Where(v => v.Included));
                return new Instance[] { x };
            }).Combine().ToList();
        }

        private void Filter_OnPublishResult(Object sender, DataFilterEventArgs e)
        {
            // The result must be a List<Instance>, and null becomes an empty list, so the adapter
            // always has a list to read.
            ItemList.ResultList = (List<Instance>)e.Result ?? new List<Instance>();
            UIActivity?.NotifyDataSetChanged();
        }

        private Instance CreateInstance(Int32 position)
        {
            var item = List[position];
            // Property values are converted with ToString, and a null value gives a null string.
            // If a property name is not found, GetProperty returns null and the GetValue call
            // throws.
            return new Instance() { Position = position, ItemId = SourceType.GetProperty(ItemIdPropertyName).GetValue(item)?.ToString(), Description = SourceType.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString() };
        }

        private Instance CreateTreeViewInstance(Int32 position)
        {
            var item = List[position];
            return new Instance() { Position = position, ItemId = SourceType.GetProperty(ItemIdPropertyName).GetValue(item)?.ToString(), ParentId = SourceType.GetProperty(ParentIdPropertyName).GetValue(item)?.ToString(), Description = SourceType.GetProperty(DescriptionPropertyName).GetValue(item)?.ToString() };
        }

        /// <summary>
        /// Follows ParentId upward through collection until it is null or names no item. Example:
        /// for C under B under A, where A.ParentId is null, passing C.ParentId finds B, then A,
        /// then stops at null, which gives 2.
        /// </summary>
        private Int32 GetTreeLevel(List<Instance> collection, String id)
        {
            var count = 0;
            Instance instance;
            while (true)
            {
                if (id == null) return count;
                instance = collection.FirstOrDefault(x => x.ItemId == id);
                if (instance == null) return count;
                count += 1;
                id = instance.ParentId;
            }
        }

        /// <summary>
        /// Yields each root followed by its whole subtree in pre-order, with siblings in collection
        /// order. Items with a missing parent count as roots here, because their TreeLevel is 0.
        /// </summary>
        private IEnumerable<Instance> OrderAsAscending(List<Instance> collection)
        {
            foreach (var item in collection.Where(x => x.TreeLevel == 0))
            {
                yield return item;
                foreach (var child in GetChild(collection, item))
                    yield return child;
            }
        }

        /// <summary>
        /// Recurses only into expanded children, so everything under a collapsed item is skipped.
        /// It depends on Child holding direct children only.
        /// </summary>
        private IEnumerable<Instance> GetVisibleItem(Instance instance)
        {
            foreach (var item in instance.Child)
            {
                yield return item;
                if (item.Expanded)
                    foreach (var child in GetVisibleItem(item))
                        yield return child;
            }
        }

        /// <summary>
        /// Yields the ancestors nearest first, so for C under B under A it yields B and then A.
        /// Enumeration is lazy and reads the list as it is at that time.
        /// </summary>
        private IEnumerable<Instance> GetParent(List<Instance> collection, Instance instance)
        {
            while (true)
            {
                instance = collection.FirstOrDefault(x => x.ItemId == instance.ParentId);
                if (instance == null) break;
                yield return instance;
            }
        }

        /// <summary>
        /// Yields all descendants in pre-order. The collection is scanned once per visited item.
        /// </summary>
        private IEnumerable<Instance> GetChild(List<Instance> collection, Instance instance)
        {
            foreach (var item in collection.Where(x => x.ParentId == instance.ItemId))
            {
                yield return item;
                foreach (var child in GetChild(collection, item))
                    yield return child;
            }
        }
        #endregion

        #region Inner Class
        /// <summary>
        /// One row of the picker for each kept source item, shared between the controller's lists
        /// and the adapter.
        /// </summary>
        public class Instance
        {
            #region Properties
            /// <summary>
            /// Index in the full ordered list, also used as the adapter's stable item id.
            /// </summary>
            public Int64 Id { get; set; }

            /// <summary>
            /// Index of the source object in List, which is the value reported to OnItemChanged.
            /// </summary>
            public Int32 Position { get; set; }

            public String ItemId { get; set; }

            public String ParentId { get; set; }

            public String Description { get; set; }

            /// <summary>
            /// Number of ancestors, used to index the activity's indent table.
            /// </summary>
            public Int32 TreeLevel { get; set; }

            /// <summary>
            /// After loading, this holds direct children only.
            /// </summary>
            public List<Instance> Child { get; set; }

            /// <summary>
            /// Size of the whole subtree, not just direct children. It decides the row view type
            /// and the collapse range.
            /// </summary>
            public Int32 ChildCount { get; set; }

            public Boolean Selected { get; set; }

            /// <summary>
            /// False only for items left out by the current tree search.
            /// </summary>
            public Boolean Included { get; set; } = true;

            public Boolean Expanded { get; set; } = true;

            /// <summary>
            /// Copied to each row holder on bind.
            /// </summary>
            public Boolean Enabled { get; set; } = true;
            #endregion
        }
        #endregion

        #region Enum
        public enum UIStyle
        {
            List,
            TreeView
        }

        /// <summary>
        /// The WithParent modes give TreeView parent rows their own selection control beside the
        /// expander.
        /// </summary>
        public enum UISelection
        {
            Single,
            SingleWithParent,
            Multiple,
            MultipleWithParent
        }
        #endregion

        [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
        public class TreeViewPickerActivity : UIBaseSearchBarNavigationActivity<TreeViewPickerController>
        {
            #region Constant
            /// <summary>
            /// Rows whose ChildCount is above zero use ParentViewType in TreeView, and all other
            /// rows use ChildViewType.
            /// </summary>
            public const Int32 ParentViewType = 0;

            public const Int32 ChildViewType = 1;
            #endregion

            #region UI Component
            private CardView _BottomContainer;
            private UITextButton _SubmitNavBtn, _ClearBtn;

            private RecyclerView _ItemRV;
            private UIRecyclerViewAdapter _ItemAdapter;
            #endregion

            #region Variable
            /// <summary>
            /// Indent in pixels for each tree level, built in NotifyDataSetChanged.
            /// </summary>
            private Int32[] _TreeViewSpacing;
            #endregion

            #region Controller Handlers
            /// <summary>
            /// Called from ExpandAt after rows are removed from ResultList.
            /// </summary>
            public override void NotifyItemRangeRemoved(Int32 position_start, Int32 count)
            {
                _ItemAdapter.NotifyItemRangeRemoved(position_start, count);
            }

            public override void NotifyItemRangeInserted(Int32 position_start, Int32 count)
            {
                _ItemAdapter.NotifyItemRangeInserted(position_start, count);
            }

            /// <summary>
            /// Rebinds a holder that is on screen so its view is updated in place. Positions
            /// without a holder fall back to a normal adapter notification.
            /// </summary>
            public override void NotifyItemChanged(Int32 position)
            {
                var view_holder = _ItemRV.FindViewHolderForAdapterPosition(position);
                if (view_holder != null) _ItemAdapter.OnBindViewHolder(view_holder, position);
                else _ItemAdapter.NotifyItemChanged(position);
            }

            public override void NotifyDataSetChanged()
            {
                // Spacing is computed on the first refresh after the tree is built, or again when it
                // was cached with fewer levels, and is indexed by TreeLevel. With IconWidth of 28 dp and PaddingX of 25 dp, levels 0, 1
                // and 2 get 25, 53 and 81 dp.
                if (Controller.Style == UIStyle.TreeView && (_TreeViewSpacing == null || _TreeViewSpacing.Length < Controller.MaxTreeLevel))
                    _TreeViewSpacing = Enumerable.Range(0, Controller.MaxTreeLevel).Select(x => UIExpanderViewHolder.PaddingX + x * UIExpanderViewHolder.IconWidth).ToArray();
                // All holders rebind against the new ResultList.
                _ItemAdapter.NotifyDataSetChanged();
            }
            #endregion

            #region Event Handlers
            #endregion

            #region Initialization
            protected override void InitNavigation()
            {
                TitleText = Controller.Title;
                SubtitleText = Controller.Subtitle;
                SearchBar.HideFilterButton = true;
                // The submit button exists only in multiple mode, and InitEvent uses the same
                // guard before wiring it.
                if (Controller.IsMultiSelection)
                    _SubmitNavBtn = AddRightBarItem("\uf00c");
            }

            private void InitItemRecyclerView()
            {
                _ItemAdapter = new UIRecyclerViewAdapter();
                _ItemRV = new RecyclerView(Activity)
                {
                    HasFixedSize = true,
                    FocusableInTouchMode = false,
                    Focusable = false,
                    MotionEventSplittingEnabled = false
                };
                // Ids come from Instance.Id, which is unique per item, so rows keep their identity
                // across the range inserts and removes done by ExpandAt.
                _ItemAdapter.HasStableIds = true;
                // Weight 1 lets the list take the space left above the bottom bar.
                _ItemRV.SetMatchParent<LinearLayout.LayoutParams>().SetLinearWeight(1);
                _ItemRV.SetLayoutManager(new LinearLayoutManager(Activity));
                _ItemRV.SetItemAnimator(new DefaultItemAnimator());
                _ItemRV.SetAdapter(_ItemAdapter);
                _ItemRV.SetItemViewCacheSize(20);
                ContentView.AddView(_ItemRV);
            }

            private void InitBottomContainer()
            {
                _BottomContainer = new CardView(Activity);
                var container = new LinearLayout(Activity);
                _ClearBtn = UIThemeButton.ThemeTextHover(Activity, "Clear");

                _BottomContainer.SetWidthMatchParentHeightWrapContent();
                _BottomContainer.SetClipToPadding(false);
                _BottomContainer.SetClipChildren(false);
                _BottomContainer.UseCompatPadding = false;
                // The same elevation is applied to both the view and the card.
                _BottomContainer.Elevation = _BottomContainer.CardElevation = 5.ToDp();
                _BottomContainer.SetBackgroundColor(UITheme.Color.Toolbar.Background);
                container.SetWidthMatchParentHeightWrapContent();
                container.SetDpPadding(10, 15);
                container.SetGravity(GravityFlags.Right);
                _ClearBtn.SetWrapContent();
                container.AddView(_ClearBtn);
                _BottomContainer.AddView(container);
                ContentView.AddView(_BottomContainer);
            }

            protected override void InitLayout()
            {
                InitItemRecyclerView();
                InitBottomContainer();
            }

            protected override void InitEvent()
            {
                // The Clear bar is shown only when the controller allows a reset.
                _BottomContainer.Visibility = Controller.AllowResetValue ? ViewStates.Visible : ViewStates.Gone;
                Controller.PropertyChanged += Controller_PropertyChanged;
                // Each keystroke forwards the whole current text to the controller's filter.
                SearchBar.TextChanged += (s, e) => Controller.SearchResult(SearchBar.Text);
                _ClearBtn.Click += (s, e) => Controller.Reset();
                if (Controller.IsMultiSelection) _SubmitNavBtn.Click += (s, e) => Controller.Submit();

                // Every adapter callback reads ResultList, so any change to it must be paired with
                // a matching notification.
                _ItemAdapter.ItemCountDelegate += () => Controller.ItemList.ResultList.Count;
                _ItemAdapter.GetItemIdDelegate = p => Controller.ItemList.ResultList[p].Id;
                if (Controller.Style == UIStyle.List)
                {
                    _ItemAdapter.GetItemViewTypeDelegate = ItemAdapter_GetItemViewType_List;
                    if (Controller.IsMultiSelection)
                        _ItemAdapter.OnCreateViewHolderDelegate = ItemAdapter_OnCreateViewHolder_List_Multiple;
                    else
                        _ItemAdapter.OnCreateViewHolderDelegate = ItemAdapter_OnCreateViewHolder_List_Single;
                    _ItemAdapter.OnViewHolderBinding += ItemAdapter_OnViewHolderBinding_List;
                }
                else
                {
                    _ItemAdapter.GetItemViewTypeDelegate = ItemAdapter_GetItemViewType_TreeView;
                    // The holder type for parent rows depends on whether parents can be selected,
                    // and leaf rows always get a radio button or a checkbox.
                    if (Controller.Selection == UISelection.Single)
                        _ItemAdapter.OnCreateViewHolderDelegate = ItemAdapter_OnCreateViewHolder_TreeView_Single;
                    else if (Controller.Selection == UISelection.SingleWithParent)
                        _ItemAdapter.OnCreateViewHolderDelegate = ItemAdapter_OnCreateViewHolder_TreeView_SingleWithParent;
                    else if (Controller.Selection == UISelection.Multiple)
                        _ItemAdapter.OnCreateViewHolderDelegate = ItemAdapter_OnCreateViewHolder_TreeView_Multiple;
                    else
                        _ItemAdapter.OnCreateViewHolderDelegate = ItemAdapter_OnCreateViewHolder_TreeView_MultipleWithParent;

                    // Plain modes give parents an expander only, while WithParent modes bind both
                    // expansion and selection.
                    if (Controller.Selection == UISelection.Single || Controller.Selection == UISelection.Multiple)
                        _ItemAdapter.OnViewHolderBinding += ItemAdapter_OnViewHolderBinding_TreeView;
                    else
                        _ItemAdapter.OnViewHolderBinding += ItemAdapter_OnViewHolderBinding_TreeView_WithParent;
                }
            }

            private void Controller_PropertyChanged(Object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(Controller.Title)) TitleText = Controller.Title;
                else if (e.PropertyName == nameof(Controller.Subtitle)) SubtitleText = Controller.Subtitle;
            }

            /// <summary>
            /// List style has no parents, so every row uses the leaf view type.
            /// </summary>
            private Int32 ItemAdapter_GetItemViewType_List(Int32 position) => ChildViewType;

            private RecyclerView.ViewHolder ItemAdapter_OnCreateViewHolder_List_Single(ViewGroup parent, Int32 view_type) => new UIExpanderViewHolder.UIRadioButtonViewHolder(Activity);

            private RecyclerView.ViewHolder ItemAdapter_OnCreateViewHolder_List_Multiple(ViewGroup parent, Int32 view_type) => new UIExpanderViewHolder.UICheckboxViewHolder(Activity);

            private void ItemAdapter_OnViewHolderBinding_List(RecyclerView.ViewHolder view, Int32 position)
            {
                var holder = (UIExpanderViewHolder)view;
                var instance = Controller.ItemList.ResultList[position];
                holder.SelectedChangedHandler = (p, v) => Controller.SelectAt(p);
                holder.Spacing = UIExpanderViewHolder.PaddingX;
                holder.DescriptionText = instance.Description;
                holder.ItemSelected = instance.Selected;
                holder.Enabled = instance.Enabled;
            }

            /// <summary>
            /// A row with no descendants is a leaf. The answer picks one of the two holder types
            /// created below.
            /// </summary>
            private Int32 ItemAdapter_GetItemViewType_TreeView(Int32 position) => Controller.ItemList.ResultList[position].ChildCount == 0 ? ChildViewType : ParentViewType;

            private RecyclerView.ViewHolder ItemAdapter_OnCreateViewHolder_TreeView_Single(ViewGroup parent, Int32 view_type)
            {
                if (view_type == ParentViewType)
                    return new UIExpanderViewHolder(Activity);
                else
                    return new UIExpanderViewHolder.UIRadioButtonViewHolder(Activity);
            }

            private RecyclerView.ViewHolder ItemAdapter_OnCreateViewHolder_TreeView_SingleWithParent(ViewGroup parent, Int32 view_type)
            {
                if (view_type == ParentViewType)
                    return new UIExpanderViewHolder.UIRadioButtonExpanderViewHolder(Activity);
                else
                    return new UIExpanderViewHolder.UIRadioButtonViewHolder(Activity);
            }

            private RecyclerView.ViewHolder ItemAdapter_OnCreateViewHolder_TreeView_Multiple(ViewGroup parent, Int32 view_type)
            {
                if (view_type == ParentViewType)
                    return new UIExpanderViewHolder(Activity);
                else
                    return new UIExpanderViewHolder.UICheckboxViewHolder(Activity);
            }

            private RecyclerView.ViewHolder ItemAdapter_OnCreateViewHolder_TreeView_MultipleWithParent(ViewGroup parent, Int32 view_type)
            {
                if (view_type == ParentViewType)
                    return new UIExpanderViewHolder.UICheckboxExpanderViewHolder(Activity);
                else
                    return new UIExpanderViewHolder.UICheckboxViewHolder(Activity);
            }

            private void ItemAdapter_OnViewHolderBinding_TreeView(RecyclerView.ViewHolder view, Int32 position)
            {
                var holder = (UIExpanderViewHolder)view;
                var instance = Controller.ItemList.ResultList[position];
                // Parent rows here only expand or collapse, and their icon shows Expanded. Leaf
                // rows toggle selection.
                if (holder.ItemViewType == ParentViewType)
                {
                    holder.SelectedChangedHandler = (p, v) => Controller.ExpandAt(p);
                    holder.ItemSelected = instance.Expanded;
                }
                else
                {
                    holder.SelectedChangedHandler = (p, v) => Controller.SelectAt(p);
                    holder.ItemSelected = instance.Selected;
                }
                // Indent comes from the table built in NotifyDataSetChanged, looked up by the
                // item's depth.
                holder.Spacing = _TreeViewSpacing[instance.TreeLevel];
                holder.DescriptionText = instance.Description;
                holder.Enabled = instance.Enabled;
            }

            /// <summary>
            /// Parent rows carry separate expander and selection handlers, while leaf rows only
            /// select.
            /// </summary>
            private void ItemAdapter_OnViewHolderBinding_TreeView_WithParent(RecyclerView.ViewHolder view, Int32 position)
            {
                var instance = Controller.ItemList.ResultList[position];
                if (view.ItemViewType == ParentViewType)
                {
                    // The cast also fits UICheckboxExpanderViewHolder, which derives from this
                    // type.
                    var holder = (UIExpanderViewHolder.UIRadioButtonExpanderViewHolder)view;
                    holder.ExpandedChangedHandler = (p, v) => Controller.ExpandAt(p);
                    holder.SelectedChangedHandler = (p, v) => Controller.SelectAt(p);
                    holder.Spacing = _TreeViewSpacing[instance.TreeLevel];
                    holder.DescriptionText = instance.Description;
                    holder.Expanded = instance.Expanded;
                    holder.ItemSelected = instance.Selected;
                    holder.Enabled = instance.Enabled;
                }
                else
                {
                    var holder = (UIExpanderViewHolder)view;
                    holder.SelectedChangedHandler = (p, v) => Controller.SelectAt(p);
                    holder.Spacing = _TreeViewSpacing[instance.TreeLevel];
                    holder.DescriptionText = instance.Description;
                    holder.ItemSelected = instance.Selected;
                    holder.Enabled = instance.Enabled;
                }
            }
            #endregion


            #region Inner Class
            /// <summary>
            /// Base row with an icon button at the left and the description beside it. Tapping
            /// anywhere on the row flips the icon's Selected and reports the adapter position to
            /// SelectedChangedHandler.
            /// </summary>
            public class UIExpanderViewHolder : UIBaseRecyclerViewHolder
            {
                #region Constant
                public static readonly Int32 PaddingX = 25.ToDp();
                public static readonly Int32 PaddingY = 15.ToDp();
                public static readonly Int32 ItemSpacingX = 10.ToDp();
                public static readonly Int32 ItemSpacingY = 10.ToDp();
                /// <summary>
                /// Icon size plus ItemSpacingX. It is used as the description's margin and as the
                /// indent step per level, and it hides a base member of the same name.
                /// </summary>
                public new static readonly Int32 IconWidth = 18.ToDp() + ItemSpacingX;
                public new const Int32 IconTextSize = 18;
                public static readonly Color ContentTextColor = UITheme.Color.Content.Cell.Text;
                public new const Int32 ContentTextSize = 14;
                #endregion

                #region Property
                private UITextButton _IconBtn;
                private UITextLabel _DescriptionLabel;

                public virtual String DescriptionText
                {
                    get => _DescriptionLabel.Text;
                    set => _DescriptionLabel.Text = value;
                }

                /// <summary>
                /// Left padding of the row view, which is how tree depth is shown.
                /// </summary>
                public virtual Int32 Spacing
                {
                    get => ItemView.PaddingLeft;
                    set => ItemView.SetPaddingLeft(value);
                }

                public virtual Boolean ItemSelected
                {
                    get => _IconBtn.Selected;
                    set => _IconBtn.Selected = value;
                }

                public override Boolean Enabled
                {
                    get => base.Enabled;
                    // Applies the value to the row and to both child views, so the label switches
                    // to its disabled colour.
                    set => base.Enabled = _IconBtn.Enabled = _DescriptionLabel.Enabled = value;
                }

                public virtual Action<Int32, Boolean> SelectedChangedHandler { get; set; }

                /// <summary>
                /// Subclasses override this to swap the icon control. InitLayout reads it when
                /// building the row.
                /// </summary>
                protected virtual UITextButton NewIconButton => UIThemeButton.Expander(ItemView.Context);
                #endregion

                #region Constructor
                public UIExpanderViewHolder(Context context) : base(context)
                {
                }
                #endregion

                #region Initialization
                protected override void InitLayout(Context context, ConstraintLayout view)
                {
                    _IconBtn = NewIconButton;
                    _DescriptionLabel = new UITextLabel(context);

                    view.SetWidthMatchParentHeightWrapContent();
                    view.SetPadding(PaddingX, PaddingY);
                    view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Content.Cell.Background, UITheme.Color.Button.Ripple);
                    _IconBtn.TextSize = IconTextSize;
                    UIThemeFont.FontDefault(_DescriptionLabel, ContentTextSize);
                    _DescriptionLabel.SetTextColor(new UIColorState(
                            ContentTextColor, UIControlState.Enabled
                        ).SetColor(
                            UITheme.Color.Button.BackgroundDisabled, UIControlState.Disabled
                        ));
                    _DescriptionLabel.Gravity = GravityFlags.CenterVertical;
                    view.AddView(_IconBtn, _DescriptionLabel);
                }

                protected override void InitConstraint()
                {
                    // Ids let the constraints refer to these views.
                    _IconBtn.Id = 101;
                    _DescriptionLabel.Id = 102;

                    _IconBtn.SetWidthWrapContent().BottomToBottom(ItemView).TopToTop(ItemView).LeftToLeft(ItemView);
                    _DescriptionLabel.SetHeightWrapContent().BottomToBottom(ItemView).TopToTop(ItemView).LeftToLeft(ItemView).RightToRight(ItemView);
                    _DescriptionLabel.SetMarginLeft(IconWidth);
                }

                protected override void InitEvent()
                {
                    ItemView.Click += ItemView_Click;
                }
                #endregion

                #region Event Handlers
                protected virtual void ItemView_Click(Object sender, EventArgs e)
                {
                    // -1 means the holder is not bound to an adapter position, so the tap is
                    // ignored.
                    if (AdapterPosition == -1) return;

                    // The icon flips before the handler runs, so the row already shows the new
                    // state when the controller toggles its Instance.
                    ItemSelected = !ItemSelected;
                    SelectedChangedHandler?.Invoke(AdapterPosition, ItemSelected);
                }
                #endregion


                #region Inner Class
                /// <summary>
                /// Same row with the description first and a radio button pinned to the right edge.
                /// </summary>
                public class UIRadioButtonViewHolder : UIExpanderViewHolder
                {
                    protected override UITextButton NewIconButton => UIThemeButton.RadioButton(ItemView.Context);

                    public UIRadioButtonViewHolder(Context context) : base(context)
                    {
                    }

                    protected override void InitConstraint()
                    {
                        _DescriptionLabel.Id = 101;
                        _IconBtn.Id = 102;

                        _DescriptionLabel.SetHeightWrapContent().BottomToBottom(ItemView).TopToTop(ItemView).LeftToLeft(ItemView).RightToRight(ItemView);
                        _DescriptionLabel.SetMarginRight(IconWidth);
                        _IconBtn.SetWidthWrapContent().BottomToBottom(ItemView).TopToTop(ItemView).RightToRight(ItemView);
                    }
                }

                /// <summary>
                /// Uses the radio layout with a checkbox icon instead.
                /// </summary>
                public class UICheckboxViewHolder : UIRadioButtonViewHolder
                {
                    protected override UITextButton NewIconButton => UIThemeButton.Checkbox(ItemView.Context);

                    public UICheckboxViewHolder(Context context) : base(context)
                    {
                    }
                }

                /// <summary>
                /// Parent row that has both an expander at the left and a selection control at the
                /// right. Row taps expand or collapse, and taps on the control select.
                /// </summary>
                public class UIRadioButtonExpanderViewHolder : UIExpanderViewHolder
                {
                    #region Property
                    private UITextButton _ExpanderBtn, _InputBtn;

                    public virtual Boolean Expanded
                    {
                        get => _ExpanderBtn.Selected;
                        set => _ExpanderBtn.Selected = value;
                    }

                    public override Boolean ItemSelected
                    {
                        get => _InputBtn.Selected;
                        set => _InputBtn.Selected = value;
                    }

                    public override Boolean Enabled
                    {
                        get => ItemView.Enabled;
                        // Sets the row and all three child views.
                        set => ItemView.Enabled = _ExpanderBtn.Enabled = _DescriptionLabel.Enabled = _InputBtn.Enabled = value;
                    }

                    public virtual Action<Int32, Boolean> ExpandedChangedHandler { get; set; }

                    protected override UITextButton NewIconButton => UIThemeButton.RadioButton(ItemView.Context);
                    #endregion

                    #region Constructor
                    public UIRadioButtonExpanderViewHolder(Context context) : base(context)
                    {
                    }
                    #endregion

                    #region Initialization
                    /// <summary>
                    /// Builds its own layout without calling base, so the base icon button is never
                    /// created here. ItemSelected and Enabled are overridden to use _InputBtn
                    /// instead.
                    /// </summary>
                    protected override void InitLayout(Context context, ConstraintLayout view)
                    {
                        _ExpanderBtn = UIThemeButton.Expander(context);
                        _DescriptionLabel = new UITextLabel(context);
                        _InputBtn = NewIconButton;

                        view.SetWidthMatchParentHeightWrapContent();
                        // The right padding is zero, and _InputBtn's own right padding of PaddingX
                        // supplies that spacing.
                        view.SetPadding(PaddingX, PaddingY, 0, PaddingY);
                        view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Content.Cell.Background, UITheme.Color.Button.Ripple);
                        _ExpanderBtn.TextSize = IconTextSize;
                        UIThemeFont.FontDefault(_DescriptionLabel, ContentTextSize);
                        _DescriptionLabel.SetTextColor(new UIColorState(
                                ContentTextColor, UIControlState.Enabled
                            ).SetColor(
                                UITheme.Color.Button.BackgroundDisabled, UIControlState.Disabled
                            ));
                        _DescriptionLabel.Gravity = GravityFlags.CenterVertical;
                        _InputBtn.SetPadding(ItemSpacingX, 0, PaddingX, 0);
                        _InputBtn.TextSize = IconTextSize;
                        view.AddView(_ExpanderBtn, _DescriptionLabel, _InputBtn);
                    }

                    protected override void InitConstraint()
                    {
                        _ExpanderBtn.Id = 101;
                        _DescriptionLabel.Id = 102;
                        _InputBtn.Id = 103;

                        _ExpanderBtn.SetWidthWrapContent().BottomToBottom(ItemView).TopToTop(ItemView).LeftToLeft(ItemView);
                        // The description sits between the expander and the input button.
                        _DescriptionLabel.SetHeightWrapContent().BottomToBottom(ItemView).TopToTop(ItemView).LeftToLeft(ItemView).RightToLeft(_InputBtn);
                        _DescriptionLabel.SetMarginLeft(IconWidth);
                        _InputBtn.SetHeightWrapContent().BottomToBottom(ItemView).TopToTop(ItemView).RightToRight(ItemView);
                    }

                    protected override void InitEvent()
                    {
                        // The base wiring routes row taps to ItemView_Click, which this class
                        // overrides to toggle expansion.
                        base.InitEvent();
                        _InputBtn.Click += InputBtn_Click;
                    }
                    #endregion

                    #region Event Handlers
                    protected override void ItemView_Click(Object sender, EventArgs e)
                    {
                        if (AdapterPosition == -1) return;

                        Expanded = !Expanded;
                        ExpandedChangedHandler?.Invoke(AdapterPosition, Expanded);
                    }

                    /// <summary>
                    /// A separate tap target, so selecting a parent does not expand or collapse it.
                    /// </summary>
                    protected virtual void InputBtn_Click(Object sender, EventArgs e)
                    {
                        if (AdapterPosition == -1) return;

                        ItemSelected = !ItemSelected;
                        SelectedChangedHandler?.Invoke(AdapterPosition, ItemSelected);
                    }
                    #endregion
                }

                /// <summary>
                /// Same parent layout with a checkbox as the selection control, used in
                /// MultipleWithParent.
                /// </summary>
                public class UICheckboxExpanderViewHolder : UIRadioButtonExpanderViewHolder
                {
                    protected override UITextButton NewIconButton => UIThemeButton.Checkbox(ItemView.Context);

                    public UICheckboxExpanderViewHolder(Context context) : base(context)
                    {
                    }
                }
                #endregion
            }
            #endregion
        }
    }
}
