/*
 * Drives a report checklist screen made of three modules: an overview of item counts per category,
 * a drill-down from template to group to section to items, and a drill-down from hashtag to items.
 * On load, the template, group, section and item lists, the loose new items and the lookup lists
 * are read from ReportChecklist. The three Reset methods then rebuild grouped lookups and re-run
 * the filter for every navigation level already on each module's stack. Navigation, text search
 * and advanced search push or pop CHECKLIST_NAVIGATION entries and hand a SortTask to that
 * module's GroupFilter. Filter_OnPerformFilter computes the list and result, and
 * Filter_OnPublishResult stores it in ParentList or ChildList. Saving or recategorising an item
 * calls SetReportItemCount, which repeats all three resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.App;
using Android.Framework.Core.Application;
using Android.Framework.Core.Attribute;
using Android.Net;
using Android.Framework.Core.UIKit;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Models;
using TELNORO.Common.Utilities.Service;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Template.ReportChecklist;
using TELNORO.Style.Android;
using InspectionAndroid.Activities;
using InspectionAndroid.Interfaces;
using Plugin.DeviceInfo.Abstractions;
using AppConfig = TELNORO.Mobile.Inspection.Configuration;

namespace InspectionAndroid.Controllers {
    [Navigation(typeof(ReportChecklistActivity), Idiom.Phone, Idiom.Tablet)]
    public class ReportChecklistController : RootController<IReportChecklistOverviewActivity> {
        /// <summary>
        /// Used as REC_ID and as every parent id of loose items, and of the synthetic "New Item"
        /// template and section, so these group together under the synthetic section.
        /// </summary>
        public const string NewItemId = "NItem";
        public const string NewItemName = "New Item";
        /// <summary>
        /// Module indices into Level, NavigationList, ParentList, ChildList, _Filter and
        /// _FilterOption. The overview has no navigation stack and no filter.
        /// </summary>
        public const int OverviewModule = 0;
        public const int CKLModule = 1;
        public const int HTagModule = 2;
        /// <summary>
        /// Values stored in Level by Filter_OnPublishResult: ParentLevel when ParentList holds the
        /// result, ChildLevel when ChildList does.
        /// </summary>
        public const int ParentLevel = 1;
        public const int ChildLevel = 2;
        /// <summary>
        /// Navigation TYPE values. TYPE below 3 yields a parent list, while ItemType and
        /// ItemSearchType yield child lists grouped under parent entries. SearchResult compares
        /// against the literal numbers 0 to 4, which match these.
        /// </summary>
        public const int TemplateType = 0;
        public const int GroupType = 1;
        public const int SectionType = 2;
        public const int ItemType = 3;
        public const int ItemSearchType = 4;

        public REPORT_INFO Report { get; }
        /// <summary>
        /// The ?? binds before ?:, so a null Report or a blank TITLE both give "No Title".
        /// </summary>
        public string ReportTitle => Report?.TITLE.IsNullOrWhiteSpace() ?? true ? "No Title" : Report.TITLE;
        /// <summary>
        /// Needs a grant level of at least 12 and at least one of the NC, OBS or DEF flags
        /// non-zero. Report must not be null here.
        /// </summary>
        public bool Insertable => AppSetting.IS_REPORT_AU_IA_GRANTED >= 12 && (Report.INCL_NC != 0 || Report.INCL_OBS != 0 || Report.INCL_DEF != 0);

        /// <summary>
        /// Running counter that gives every wrapped row a distinct Instance id across all lists. It
        /// is only ever incremented.
        /// </summary>
        private int _IdLastCount;
        /// <summary>
        /// Chosen per report category in ControllerLoaded and passed to every item detail
        /// controller.
        /// </summary>
        private int _Overdue;
        private List<TELNORO_SYS_CODE> _LocationList;
        private List<TELNORO_SEC_USER> _ResponsibleList;
        private List<TELNORO_REG_INSP_OVERALL_CONDITION> _RatingList;
        private List<InstanceObject<Instance, CHECKLIST>> _TemplateList;
        private List<InstanceObject<Instance, CHECKLIST>> _GroupList, _SectionList;
        /// <summary>
        /// Parent entries grouped by PARENT_RECID: groups keyed by their template id, sections
        /// keyed by their group id. NextLevel looks a key up by the id the user tapped.
        /// </summary>
        private List<SortList<string, InstanceObject<Instance, CHECKLIST>>> _GroupSortList, _SectionSortList;
        /// <summary>
        /// Items grouped by parent section id for the checklist module, and by HASHTAG for the
        /// hashtag module.
        /// </summary>
        private List<SortList<string, InstanceObject<Instance, CHECKLIST_ITEM>>> _ItemSortList, _HTagItemSortList;

        /// <summary>
        /// Indexed by module. Index 0 is never assigned, so only CKLModule and HTagModule can run
        /// filters. A null _FilterOption entry means no advanced filter is active.
        /// </summary>
        private readonly GroupFilter<int>[] _Filter = new GroupFilter<int>[3];
        private readonly CHECKLIST_FILTER[] _FilterOption = new CHECKLIST_FILTER[3];
        /// <summary>
        /// Overview entries that were created expanded: compliance, the merged colour groups
        /// (SEQ_NUMBER -2) and Not Completed. ParentList[0] drops the -2 rows, but both lists share
        /// the remaining objects, so counts set in one show in the other.
        /// </summary>
        public List<InstanceObject<Instance, CHECKLIST>> ChartList { get; private set; }

        /// <summary>
        /// Holds only the "New Item" hashtag entry until ResetHTagList rebuilds it from the items'
        /// hashtags.
        /// </summary>
        private List<InstanceObject<Instance, CHECKLIST>> _HTagList = new List<InstanceObject<Instance, CHECKLIST>>();
        private List<InstanceObject<Instance, CHECKLIST_ITEM>> _ItemList = new List<InstanceObject<Instance, CHECKLIST_ITEM>>();

        public int[] Level { get; } = new int[3];
        /// <summary>
        /// Per-module navigation stack, whose last entry is the level on screen. Each stack starts
        /// with one TemplateType root, and PreviousLevel never removes it.
        /// </summary>
        public List<CHECKLIST_NAVIGATION>[] NavigationList { get; } = {null, new List<CHECKLIST_NAVIGATION>(), new List<CHECKLIST_NAVIGATION>()};
        /// <summary>
        /// ParentList[0] holds the fixed overview rows. The other two are replaced by filter
        /// results at parent levels.
        /// </summary>
        public List<InstanceObject<Instance, CHECKLIST>>[] ParentList { get; private set; } = {new List<InstanceObject<Instance, CHECKLIST>>(), new List<InstanceObject<Instance, CHECKLIST>>(), new List<InstanceObject<Instance, CHECKLIST>>()};
        public List<SortList<InstanceObject<Instance, CHECKLIST>, InstanceObject<Instance, CHECKLIST_ITEM>>>[] ChildList { get; private set; } = {null, new List<SortList<InstanceObject<Instance, CHECKLIST>, InstanceObject<Instance, CHECKLIST_ITEM>>>(), new List<SortList<InstanceObject<Instance, CHECKLIST>, InstanceObject<Instance, CHECKLIST_ITEM>>>()};

        /// <summary>
        /// Report must be non-null, because InitOverviewList reads its INCL_* flags right away.
        /// </summary>
        public ReportChecklistController(REPORT_INFO report) {
            Report = report;

            InitOverviewList();

            // Each module gets its own root object because LIST, RESULT and TEXT_CONSTRAINT are
            // stored per navigation entry; a shared object would mix the two modules' searches.
            var navigation = new CHECKLIST_NAVIGATION(TemplateType, Report.INSPECT_DESCRIPTION ?? "-");
            NavigationList[CKLModule].Add(navigation);
            NavigationList[HTagModule].Add(new CHECKLIST_NAVIGATION(TemplateType, navigation.DESCRIPTION));
        }

        /// <summary>
        /// Builds the overview rows in display order: compliance, any included NC/Obs/Def rows, NA,
        /// NS, the colour groups, Completed, Not Completed and All Items. SEQ_NUMBER on each row is
        /// the category index that ResetOverviewList counts and SearchAdvancedForOverview filters
        /// on.
        /// </summary>
        private void InitOverviewList() {
            const int module = OverviewModule;
            var overview = ParentList[module];
            ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, true, CategoryColors[1]), new CHECKLIST(0, ReportChecklist.CategoryList[0], null)));
            if (Report.INCL_NC == 1) ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, CategoryColors[3]), new CHECKLIST(2, ReportChecklist.CategoryList[2], "NC")));
            if (Report.INCL_OBS == 1) ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, CategoryColors[4]), new CHECKLIST(3, ReportChecklist.CategoryList[3], "Obs")));
            if (Report.INCL_DEF == 1) ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, CategoryColors[5]), new CHECKLIST(4, ReportChecklist.CategoryList[4], "Def")));
            ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, CategoryColors[2]), new CHECKLIST(1, ReportChecklist.CategoryList[1], "NA")));
            ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, CategoryColors[6]), new CHECKLIST(5, ReportChecklist.CategoryList[5], "NS") {DONEITEM_COUNT = -1}));
            // Groups every row except compliance by colour into a -2 summary row whose text joins
            // the short codes. With all three flags set, the Danger rows give "NC/Obs/Def" and the
            // two grey rows give "NA/NS". With no flags set, only the grey group exists.
            ParentList[module].Skip(1).GroupBy(x => x.Instance.Color).ForEach(x => ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, true, x.Key), new CHECKLIST(-2, string.Join('/', x.Select(v => v.Source.EXTRA_DESCRIPTION)), null))));
            ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, Color.Rgb(13, 209, 85)), new CHECKLIST(100, "Completed", null)));
            ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, true, CategoryColors[0]), new CHECKLIST(-1, "Not Completed", null)));
            ParentList[module].Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, Color.Black), new CHECKLIST(101, "All Items", null) {DONEITEM_COUNT = -1}));
            // Replaces ParentList[0] with a copy that has no -2 rows, but the local overview still
            // refers to the full list, so ChartList below still picks up the -2 rows.
            ParentList[module] = ParentList[module].Where(x => x.Source.SEQ_NUMBER != -2).ToList();
            ChartList = overview.Where(x => x.Instance.Expanded).ToList();
        }

        /// <summary>
        /// Creates the two module filters that every navigation and reset call goes through. This
        /// must run before ControllerLoaded or any navigation, because those index _Filter[1] and
        /// _Filter[2]. Both filters share handlers, and the publish handler works out the module
        /// from the sender.
        /// </summary>
        protected override void ViewCreate(Bundle bundle) {
            base.ViewCreate(bundle);

            ApplicationController.ConEx.Exception(() => {
                _Filter[1] = new GroupFilter<int>(500);
                _Filter[2] = new GroupFilter<int>(500);
                _Filter[1].OnPerformFilter += Filter_OnPerformFilter;
                _Filter[1].OnPublishResult += Filter_OnPublishResult;
                _Filter[2].OnPerformFilter += Filter_OnPerformFilter;
                _Filter[2].OnPublishResult += Filter_OnPublishResult;
            }, Activity, MethodBase.GetCurrentMethod());
        }

        protected override async void ControllerLoaded() {
            TELNOROIndicator.ShowLoading();
            await Task.Delay(100);

            await ApplicationController.ConEx.ExceptionAsync(async () => {
                Java.Lang.JavaSystem.Gc();

                var report = Report;
                // Overdue setting is picked by whether the report's category is the AU type; every
                // other category uses the IA setting.
                _Overdue = Report.CATEGORY_ID == ReportDetailController.AUType ? AppSetting.REPORT_AU_OVERDUE : AppSetting.REPORT_IA_OVERDUE;

                _TemplateList = (await ReportChecklist.GetChecklistTemplateAsync(report)).ToInstanceList(x => new Instance(_IdLastCount++));
                _GroupList = (await ReportChecklist.GetChecklistGroupAsync(report)).ToInstanceList(x => new Instance(_IdLastCount++));
                // Sections are created expanded; templates, groups and items are not.
                _SectionList = (await ReportChecklist.GetChecklistSectionAsync(report)).ToInstanceList(x => new Instance(_IdLastCount++, true));
                _ItemList = (await ReportChecklist.GetChecklistItemAsync(report)).ToInstanceList(x => new Instance(_IdLastCount++));

                // A synthetic "New Item" template leads the template list. When it is tapped,
                // NextLevel skips groups and sections and opens the loose items directly.
                _TemplateList.Insert(0, new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++), new CHECKLIST {REC_ID = NewItemId, DESCRIPTION = NewItemName}));
                // Synthetic section for loose items. SEQ_NUMBER -1 makes it sort first when items
                // are grouped by section.
                _SectionList.Insert(0, new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, true), new CHECKLIST {REC_ID = NewItemId, SEQ_NUMBER = -1, DESCRIPTION = NewItemName, EXTRA_DESCRIPTION = NewItemName}));
                // The hashtag entry uses NewItemName as its REC_ID because hashtag groups are
                // keyed by HASHTAG, and new loose items get HASHTAG = NewItemName.
                _HTagList.Add(new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, true), new CHECKLIST {REC_ID = NewItemName, DESCRIPTION = NewItemName, EXTRA_DESCRIPTION = NewItemName}));
                var newItem = (await ReportChecklist.GetChecklistNewItemAsync(report)).ToInstanceList(x => new Instance(_IdLastCount++));
                // Gives every loose item the NewItemId parent, group and template, so they group
                // under the synthetic section.
                foreach (var x in newItem) x.Source.TMPL_RECID = x.Source.GRP_RECID = x.Source.PARENT_RECID = x.Source.REC_ID = NewItemId;
                _ItemList = _ItemList.Concat(newItem).ToList();

                _LocationList = await ReportChecklist.GetLocationAsync();
                _ResponsibleList = await ReportChecklist.GetResourceAsync();
                _RatingList = await ReportChecklist.GetRatingAsync();

                // Order matters: counts and sort lists must exist before the resets re-filter the
                // levels on each stack. On first load each stack holds only the template root, so
                // only that level is filtered.
                ResetOverviewList();
                ResetCKLList();
                ResetHTagList();
            }, Activity, MethodBase.GetCurrentMethod());

            TELNOROIndicator.Hide();
        }

        public bool HasFilter(int module) => _FilterOption[module] != null;

        /// <summary>
        /// Moves one level deeper from the level on top of the stack. Returns false at item or
        /// search level, or for the overview module. The hashtag module only goes from its root
        /// straight to items.
        /// </summary>
        public bool NextLevel(int module, string id) {
            int type = NavigationList[module].LastOrDefault()?.TYPE ?? -1;
            CHECKLIST_NAVIGATION navigation = null;
            List<InstanceObject<Instance, CHECKLIST>> source = null;
            SortTask sort = null;

            if (module == CKLModule)
            {
                if (type == 0)
                {
                    if (id != NewItemId)
                    {
                        source = _TemplateList;
                        // Sort tasks read navigation.PARENT_RECID only when the filter runs, so
                        // assigning it below, before InvokeFilter, still takes effect.
                        sort = CreateParentSortTask(navigation = new CHECKLIST_NAVIGATION(GroupType), _GroupSortList);
                    }
                    else
                    {
                        source = _SectionList;
                        sort = CreateChildSortTask(navigation = new CHECKLIST_NAVIGATION(ItemType), _ItemSortList);
                    }
                }
                else if (type == 1)
                {
                    source = _GroupList;
                    sort = CreateParentSortTask(navigation = new CHECKLIST_NAVIGATION(SectionType), _SectionSortList);
                }
                else if (type == 2)
                {
                    source = _SectionList;
                    sort = CreateChildSortTask(navigation = new CHECKLIST_NAVIGATION(ItemType), _ItemSortList);
                }
            }
            else if (module == HTagModule && type == 0)
            {
                source = _HTagList;
                sort = CreateChildSortTask(navigation = new CHECKLIST_NAVIGATION(ItemType), _HTagItemSortList);
            }

            if (navigation != null)
            {
                navigation.PARENT_RECID = id;
                // The breadcrumb text is the tapped entry's DESCRIPTION. It is null if the id is
                // not in the source list.
                navigation.DESCRIPTION = source.FirstOrDefault(x => x.Source.REC_ID == id)?.Source.DESCRIPTION;
                NavigationList[module].Add(navigation);
                _Filter[module].InvokeFilter(navigation.TYPE, sort);
                // A new level starts with an empty search box; its TEXT_CONSTRAINT is still null.
                IActivity.SetSearchText(module, null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pops one level, unless only the root remains. Any advanced filter is dropped. Only the
        /// navigation is passed to the filter, so the level is shown again from what that entry
        /// already holds, and its saved search text is restored.
        /// </summary>
        public bool PreviousLevel(int module) {
            if (NavigationList[module].Count != 1) {
                _FilterOption[module] = null;
                NavigationList[module].RemoveAt(NavigationList[module].Count - 1);
                var navigation = NavigationList[module].LastOrDefault();
                _Filter[module].InvokeFilter(navigation.TYPE, new SortTask(navigation));
                IActivity.SetSearchText(module, navigation.TEXT_CONSTRAINT);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Breadcrumb jump. position indexes the stack: with [Template, Group, Section, Item] and
        /// position 1, RemoveRange(2, 2) leaves [Template, Group]. Tapping the current level
        /// returns false.
        /// </summary>
        public bool Navigate(int module, int position) {
            if (position == NavigationList[module].Count - 1)
                return false;
            _FilterOption[module] = null;
            var navigation = NavigationList[module][position];
            NavigationList[module].RemoveRange(position + 1, NavigationList[module].Count - (position + 1));
            _Filter[module].InvokeFilter(navigation.TYPE, new SortTask(navigation));
            IActivity.SetSearchText(module, navigation.TEXT_CONSTRAINT);
            return true;
        }

        public void ExpandAll(bool value) {
            // Changes the expanded state of every item, so both item views are refreshed.
            _ItemList.ForEach(x => x.Instance.Expanded = value);
            IUIActivity.NotifyDataSetChanged(CKLModule);
            IUIActivity.NotifyDataSetChanged(HTagModule);
        }

        public void SearchResult(int module, string text) {
            var last = NavigationList[module].LastOrDefault();
            if (last == null) return;
            int type = last.TYPE;
            // The text is saved on the level so that PreviousLevel, Navigate and the resets can
            // restore or reapply it.
            last.TEXT_CONSTRAINT = text;

            if (module == CKLModule)
            {
                // Each branch rebuilds the SortTask for the current level type with the new text.
                // Advanced search level 4 also reapplies the stored filter option.
                if (type == 4) _Filter[module].InvokeFilterWithInterval(type, CreateChildSortTask(last, _SectionList, _ItemList, _FilterOption[module], text));
                else if (type == 3) _Filter[module].InvokeFilterWithInterval(type, CreateChildSortTask(last, _ItemSortList, text));
                else if (type == 2) _Filter[module].InvokeFilterWithInterval(type, CreateParentSortTask(last, _SectionSortList, text));
                else if (type == 1) _Filter[module].InvokeFilterWithInterval(type, CreateParentSortTask(last, _GroupSortList, text));
                else if (type == 0) _Filter[module].InvokeFilterWithInterval(type, CreateParentSortTask(last, _TemplateList, text));
            }
            else
            {
                // The hashtag module only has levels 0, 3 and 4.
                if (type == 4) _Filter[module].InvokeFilterWithInterval(type, CreateHTagChildSortTask(last, _HTagList, _ItemList, _FilterOption[module], text));
                else if (type == 3) _Filter[module].InvokeFilterWithInterval(type, CreateChildSortTask(last, _HTagItemSortList, text));
                else if (type == 0) _Filter[module].InvokeFilterWithInterval(type, CreateParentSortTask(last, _HTagList, text));
            }
        }

        /// <summary>
        /// A non-null filter shows item results for it on one "Advanced Search" level, reused if
        /// already on the stack. A null filter pops that level if it is on top. Clearing LIST makes
        /// Filter_OnPerformFilter re-run the item query under the new filter.
        /// </summary>
        public void SearchAdvanced(int module, CHECKLIST_FILTER filter, bool clear_search_text = true) {
            _FilterOption[module] = filter;

            if (filter != null) {
                var function = filter.ToDelegate();
                var last = NavigationList[module].LastOrDefault(x => x.TYPE == ItemSearchType);
                var navigation = last ?? new CHECKLIST_NAVIGATION(ItemSearchType);
                navigation.DESCRIPTION = "Advanced Search";
                navigation.LIST = null;
                // When clear_search_text is false, the search text already typed is kept and
                // applied with the new filter.
                if (clear_search_text) navigation.TEXT_CONSTRAINT = null;

                if (last == null) {
                    NavigationList[module].Add(navigation);
                    IActivity.SetSearchText(module, null);
                }
                _Filter[module].InvokeFilter(navigation.TYPE, module == CKLModule ? CreateChildSortTask(navigation, _SectionList, _ItemList, filter, navigation.TEXT_CONSTRAINT) : CreateHTagChildSortTask(navigation, _HTagList, _ItemList, filter, navigation.TEXT_CONSTRAINT));
            }
            else if (NavigationList[module].LastOrDefault()?.TYPE == ItemSearchType) {
                PreviousLevel(module);
            }
        }

        /// <summary>
        /// Maps a tapped overview row to an advanced search in the checklist module. All Items
        /// (101) sets both COMPLETED and NOT_COMPLETED so every item matches. The -2 rows are
        /// absent from ParentList[0], so they have no case.
        /// </summary>
        public void SearchAdvancedForOverview(int position) {
            const int module = CKLModule;
            var source = ParentList[OverviewModule][position];

            switch (source.Source.SEQ_NUMBER) {
                case 0: SearchAdvanced(module, new CHECKLIST_FILTER {COMPLIANCE = true}); break;
                case 1: SearchAdvanced(module, new CHECKLIST_FILTER {NOT_APPLICABLE = true}); break;
                case 2: SearchAdvanced(module, new CHECKLIST_FILTER {NON_CONFORMITY = true}); break;
                case 3: SearchAdvanced(module, new CHECKLIST_FILTER {OBSERVATION = true}); break;
                case 4: SearchAdvanced(module, new CHECKLIST_FILTER {DEFICIENCY = true}); break;
                case 5: SearchAdvanced(module, new CHECKLIST_FILTER {NOT_SEEN = true}); break;
                case 100: SearchAdvanced(module, new CHECKLIST_FILTER {COMPLETED = true}); break;
                case -1: SearchAdvanced(module, new CHECKLIST_FILTER {NOT_COMPLETED = true}); break;
                case 101: SearchAdvanced(module, new CHECKLIST_FILTER {COMPLETED = true, NOT_COMPLETED = true}); break;
            }
        }

        public void SearchAdvancedForChart(int position) {
            // pc serves both as the module index and as the INCL_* value meaning "included".
            const int pc = 1;
            const int module = pc;
            var source = ChartList[position];

            switch (source.Source.SEQ_NUMBER) {
                case 0: SearchAdvanced(module, new CHECKLIST_FILTER {COMPLIANCE = true}); break;
                // The red chart slice searches every included NC/Obs/Def category. For example,
                // INCL_NC = 1, INCL_OBS = 0 and INCL_DEF = 1 set NON_CONFORMITY and DEFICIENCY
                // only.
                case -2 when source.Instance.Color == CategoryColors[3]: SearchAdvanced(module, new CHECKLIST_FILTER {NON_CONFORMITY = Report.INCL_NC == pc, OBSERVATION = Report.INCL_OBS == pc, DEFICIENCY = Report.INCL_DEF == pc}); break;
                case -2 when source.Instance.Color == CategoryColors[2]: SearchAdvanced(module, new CHECKLIST_FILTER {NOT_APPLICABLE = true, NOT_SEEN = true}); break;
                case -1: SearchAdvanced(module, new CHECKLIST_FILTER {NOT_COMPLETED = true}); break;
            }
        }

        public async void TakePhoto() {
            TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () => {
                var uri = await RootController.CameraAsync(IUIActivity);
                // A null uri ends the action with no new item.
                if (uri == null) return;
                var manager = new DocumentManager();
                await manager.AddAsync(null, UriParse.GetPath(MainActivity, uri), null);
                // The photo is attached to a new loose item, and the item's detail screen opens.
                PushReportChecklistItemDetail(manager);
            }, Activity, MethodBase.GetCurrentMethod());

            TELNOROIndicator.Hide();
        }

        /// <summary>
        /// Quick actions are allowed only for template items that are not transferred.
        /// ChildList[module] must already hold the section and position being asked about.
        /// </summary>
        public bool AllowQuickAction(int module, int section, int position) {
            var source = ((CHECKLIST_ITEM)ChildList[module][section].List[position].Source);
            return !source.IS_LOOSE_ITEM && source.IS_TRANSFER == 0;
        }

        public void ApplyCategoryIndex(int cat_index, int module, int section, int position) {
            // Grant level 10 turns quick category changes off.
            if (AppSetting.IS_REPORT_AU_IA_GRANTED == 10)
                return;
            if (!AllowQuickAction(module, section, position))
                return;
            var source = ChildList[module][section].List[position].Source;
            // Both the input and the stored category are set. The write is not awaited, and the
            // counts are recomputed at once from the in-memory item.
            source.INPUT_CATEGORY_INDEX = source.CATEGORY_INDEX = cat_index;
            ReportChecklist.ExecuteChecklistItemAsync(Report, source, AppSetting.TIME_ZONE.Now, true);
            SetReportItemCount();
        }

        public void PushPdfExportOption() {
            var activity = new ReportChecklistPdfExportController(Report);
            activity.OnSubmitted += ExportAsPdf;
            UIActivity.PushOrStartActivity(activity);
        }

        /// <summary>
        /// The filter screen's result is handled like SearchAdvanced, except that the saved search
        /// text on the advanced search level is always kept.
        /// </summary>
        public void PushReportChecklistFilter(int module) {
            var activity = new ReportChecklistFilterController(Report, _FilterOption[module]);
            activity.OnSubmitted += v => {
                _FilterOption[module] = v;
                if (v != null) {
                    var function = v.ToDelegate();
                    var last = NavigationList[module].LastOrDefault(x => x.TYPE == ItemSearchType);
                    var navigation = last ?? new CHECKLIST_NAVIGATION(ItemSearchType);
                    navigation.DESCRIPTION = "Advanced Search";
                    navigation.LIST = null;

                    if (last == null) {
                        NavigationList[module].Add(navigation);
                        IActivity.SetSearchText(module, null);
                    }
                    _Filter[module].InvokeFilter(navigation.TYPE, module == CKLModule ? CreateChildSortTask(navigation, _SectionList, _ItemList, v, navigation.TEXT_CONSTRAINT) : CreateHTagChildSortTask(navigation, _HTagList, _ItemList, v, navigation.TEXT_CONSTRAINT));
                }
                else if (NavigationList[module].LastOrDefault()?.TYPE == ItemSearchType) {
                    PreviousLevel(module);
                }
            };
            UIActivity.PushOrStartActivity(activity);
        }

        public void PushReportChecklistItemDetail(DocumentManager manager = null) {
            const int pc = 1;
            // Default category for a loose item: NC (2) if included, else Obs (3) if included,
            // else Def (4). For example, INCL_NC = 0 and INCL_OBS = 1 give 3.
            int category_index = Report.INCL_NC == pc ? 2 : (Report.INCL_OBS == pc ? 3 : 4);
            var item = new CHECKLIST_ITEM {CATEGORY_INDEX = category_index, INPUT_CATEGORY_INDEX = category_index, HASHTAG = NewItemName, IS_LOOSE_ITEM = true};
            // NewItemId parents put the item under the synthetic section, and HASHTAG NewItemName
            // puts it under the "New Item" hashtag.
            item.REC_ID = item.PARENT_RECID = item.GRP_RECID = item.TMPL_RECID = NewItemId;
            if (manager != null) item.DOCUMENT_MANAGER = manager;

            // Needs the synthetic section added in ControllerLoaded; First throws without it.
            var activity = new ReportChecklistItemDetailController(Report, _SectionList.First(x => x.Source.REC_ID == NewItemId).Source, item, _Overdue, _LocationList, _ResponsibleList, _RatingList);
            activity.OnSaved += (s, e) => {
                // The item joins _ItemList only when saved. Its expanded state follows the
                // screen's expand-all setting, and SetReportItemCount then regroups and re-filters
                // it into both modules.
                _ItemList.Add(new InstanceObject<Instance, CHECKLIST_ITEM>(new Instance(_IdLastCount++, IActivity.IsExpandAll), item));
                SetReportItemCount();
            };
            UIActivity.PushOrStartActivity(activity);
        }

        public void PushReportChecklistItemDetail(int module, int section, int position) {
            // Flattens every group currently shown in the module into one list in display order
            // and passes it with the tapped item. The section list passed also holds the hashtag
            // entries, so items from either module find their parent.
            var collection = ChildList[module].Select(x => x.List.Select(v => v.Source)).Combine().ToList();

            var current = ChildList[module][section].List[position];
            var activity = new ReportChecklistItemDetailController(Report, _SectionList.Select(x => x.Source).Concat(_HTagList.Select(x => x.Source)).ToList(), collection, current.Source, _Overdue, _LocationList, _ResponsibleList, _RatingList);
            activity.OnSaved += (s, e) => SetReportItemCount();
            UIActivity.PushOrStartActivity(activity);
        }

        public void PushChecklistItemInfo(int module, int section, int position) {
            var item = ChildList[module][section].List[position];
            // Passes the tapped item's template/group/section path. First throws if the item's
            // PARENT_RECID matches no section.
            var activity = new ReportChecklistItemInfoController(_SectionList.First(x => x.Source.REC_ID == item.Source.PARENT_RECID).Source.EXTRA_DESCRIPTION, item.Source);
            UIActivity.PushOrStartActivity(activity);
        }

        private async void ExportAsPdf(CHECKLIST_PDF_EXPORT_OPTION option) {
            TELNOROIndicator.Show("Generating...");
            await Task.Delay(250);

            await ApplicationController.ConEx.ExceptionAsync(async () => {
                const string mime_pdf = "application/pdf";
                // The PDF is built from the in-memory section and item data, not from what the
                // filters currently show.
                var export = new DefaultTemplate(option, Report, _SectionList.Select(x => x.Source).ToList(), _ItemList.Select(x => x.Source).ToList(), _LocationList, _ResponsibleList, _RatingList);
                var path = await export.Execute();
                MainActivity.StartActivity(ApplicationController.ViewFile(MainActivity, path, mime_pdf));
            }, Activity, MethodBase.GetCurrentMethod());

            TELNOROIndicator.Hide();
        }

        /// <summary>
        /// Runs once per filter request. LIST is built from ListTask only while it is null, so it
        /// stays cached until ResetList or SearchAdvanced clears it. RESULT is recomputed each time
        /// from LIST with the current text. The returned navigation is read back as e.Result when
        /// published.
        /// </summary>
        private object Filter_OnPerformFilter(object sender, GroupFilterEventArgs<int> e) {
            var task = (SortTask)e.Constraint;
            var navigation = task.Navigation;
            if (navigation.LIST == null && task.ListTask != null) navigation.LIST = task.ListTask();
            if (task.ResultTask != null) navigation.RESULT = task.ResultTask(navigation.LIST);
            return navigation;
        }

        private void Filter_OnPublishResult(object sender, GroupFilterEventArgs<int> e) {
            ApplicationController.ConEx.Exception(() => {
                // The module is the one whose filter raised the event.
                int module = sender == _Filter[CKLModule] ? CKLModule : HTagModule;
                var last = NavigationList[module].LastOrDefault();
                // A result whose level type no longer matches the top of the stack is dropped. For
                // example, the user moved back before a slower filter finished.
                if (last.TYPE != e.Key) return;
                var navigation = (CHECKLIST_NAVIGATION)e.Result;

                // Types 0 to 2 give a flat list of parent entries, and types 3 and 4 give items
                // grouped under parent entries. Level records which of the two the view shows.
                if (navigation.TYPE < 3) {
                    ParentList[module] = (List<InstanceObject<Instance, CHECKLIST>>)navigation.RESULT;
                    Level[module] = 1;
                }
                else {
                    ChildList[module] = (List<SortList<InstanceObject<Instance, CHECKLIST>, InstanceObject<Instance, CHECKLIST_ITEM>>>)navigation.RESULT;
                    Level[module] = 2;
                }
                UIActivity?.NotifyDataSetChanged(module);
            }, Activity, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Rebuilds all three modules after an item changes, then recounts the report's items and
        /// raises the report-changed event with code 11.
        /// </summary>
        private void SetReportItemCount() {
            ResetOverviewList();
            ResetCKLList();
            ResetHTagList();
            Report.SetItemCount(_ItemList.Select(x => x.Source));
            AppConfig.InvokeReportChanged(11, Report);
        }

        private void ResetOverviewList() {
            const int module = OverviewModule;

            // Each category row, SEQ_NUMBER -1 to 5, counts items whose INPUT_CATEGORY_INDEX
            // equals it, so -1 counts items not yet answered. Completed counts every index above
            // -1. For example, input indices [0, 2, -1, 5] give compliance 1, NC 1, NS 1, Not
            // Completed 1, Completed 3 and All Items 4.
            ParentList[module].Select(x => x.Source).Where(x => x.SEQ_NUMBER >= -1 && x.SEQ_NUMBER <= 5).ForEach(x => x.ITEM_COUNT = _ItemList.Count(v => v.Source.INPUT_CATEGORY_INDEX == x.SEQ_NUMBER));
            ParentList[module].First(x => x.Source.SEQ_NUMBER == 100).Source.ITEM_COUNT = _ItemList.Count(v => v.Source.INPUT_CATEGORY_INDEX > -1);
            ParentList[module].First(x => x.Source.SEQ_NUMBER == 101).Source.ITEM_COUNT = _ItemList.Count();

            // The red group exists only when at least one of NC/Obs/Def is included, so it is
            // looked up with FirstOrDefault. The grey group always exists, so First is used.
            var chart = ChartList.FirstOrDefault(x => x.Source.SEQ_NUMBER == -2 && x.Instance.Color == CategoryColors[3]);
            if (chart != null) chart.Source.ITEM_COUNT = _ItemList.Count(v => v.Source.INPUT_CATEGORY_INDEX == 2 || v.Source.INPUT_CATEGORY_INDEX == 3 || v.Source.INPUT_CATEGORY_INDEX == 4);
            ChartList.First(x => x.Source.SEQ_NUMBER == -2 && x.Instance.Color == CategoryColors[2]).Source.ITEM_COUNT = _ItemList.Count(v => v.Source.INPUT_CATEGORY_INDEX == 1 || v.Source.INPUT_CATEGORY_INDEX == 5);

            UIActivity.NotifyDataSetChanged(module);
        }

        /// <summary>
        /// Colours by category index: 0 Not Completed, 1 compliance, 2 NA, 3 to 5 NC/Obs/Def, 6 NS.
        /// NC/Obs/Def share Danger, and NA and NS share one grey, which is why InitOverviewList's
        /// grouping by colour merges them into two summary rows.
        /// </summary>
        public static readonly Color[] CategoryColors = {UITheme.Color.Warning, UITheme.Color.Theme, Color.Rgb(118, 113, 113), UITheme.Color.Danger, UITheme.Color.Danger, UITheme.Color.Danger, Color.Rgb(118, 113, 113)};

        /// <summary>
        /// Section paths and counts are refreshed before the grouped lookups are rebuilt. Every
        /// level on the stack is then re-filtered against the new lists, item search first and
        /// template last.
        /// </summary>
        private void ResetCKLList() {
            const int module = Controllers.ReportChecklistController.CKLModule;

            SetSectionExtraDescription(_TemplateList, _GroupList, _SectionList);
            ReportChecklist.SetChecklistItemCount(_TemplateList.Select(x => x.Source), _GroupList.Select(x => x.Source), _SectionList.Select(x => x.Source), _ItemList.Select(x => x.Source));

            _GroupSortList = _GroupList.GroupBy(x => x.Source.PARENT_RECID).Select(x => new SortList<string, InstanceObject<Instance, CHECKLIST>>(x.Key, x.ToList())).ToList();
            _SectionSortList = _SectionList.GroupBy(x => x.Source.PARENT_RECID).Select(x => new SortList<string, InstanceObject<Instance, CHECKLIST>>(x.Key, x.ToList())).ToList();
            _ItemSortList = _ItemList.GroupBy(x => ((CHECKLIST)x.Source).PARENT_RECID).Select(x => new SortList<string, InstanceObject<Instance, CHECKLIST_ITEM>>(x.Key, x.ToList())).ToList();

            ResetList(module, ItemSearchType, x => CreateChildSortTask(x, _SectionList, _ItemList, _FilterOption[module], x.TEXT_CONSTRAINT));
            ResetList(module, ItemType, x => CreateChildSortTask(x, _ItemSortList, x.TEXT_CONSTRAINT));
            ResetList(module, SectionType, x => CreateParentSortTask(x, _SectionSortList, x.TEXT_CONSTRAINT));
            ResetList(module, GroupType, x => CreateParentSortTask(x, _GroupSortList, x.TEXT_CONSTRAINT));
            ResetList(module, TemplateType, x => CreateParentSortTask(x, _TemplateList, x.TEXT_CONSTRAINT));
        }

        private void ResetHTagList() {
            const int module = Controllers.ReportChecklistController.HTagModule;

            // Blank hashtags become "Undefined" on the items themselves, so every item has a
            // hashtag group key.
            _ItemList.ForEach(x => x.Source.HASHTAG = x.Source.HASHTAG.IsNullOrWhiteSpace() ? "Undefined" : x.Source.HASHTAG);
            var new_item = _HTagList.First(x => x.Source.REC_ID == NewItemName);
            // Rebuilds one entry per distinct hashtag. Existing entries are reused by REC_ID to
            // keep their id and expanded state, and new hashtags get fresh expanded entries.
            _HTagList = _ItemList.GroupBy(x => x.Source.HASHTAG).Select(x => _HTagList.FirstOrDefault(v => v.Source.REC_ID == x.Key) ?? new InstanceObject<Instance, CHECKLIST>(new Instance(_IdLastCount++, true), new CHECKLIST {REC_ID = x.Key, DESCRIPTION = x.Key, EXTRA_DESCRIPTION = x.Key})).ToList();
            // Moves "New Item" to the front whether or not any item uses that hashtag. If some
            // item does, GroupBy reused the same object, so Remove then Insert leaves exactly one
            // copy.
            _HTagList.Remove(new_item);
            _HTagList.Insert(0, new_item);
            _HTagItemSortList = _ItemList.GroupBy(x => x.Source.HASHTAG).Select(x => new SortList<string, InstanceObject<Instance, CHECKLIST_ITEM>>(x.Key, x.ToList())).ToList();
            ReportChecklist.SetHashtagItemCount(_HTagList.Select(x => x.Source), _ItemList.Select(x => x.Source));

            ResetList(module, ItemSearchType, x => CreateHTagChildSortTask(x, _HTagList, _ItemList, _FilterOption[module], x.TEXT_CONSTRAINT));
            ResetList(module, ItemType, x => CreateChildSortTask(x, _HTagItemSortList, x.TEXT_CONSTRAINT));
            ResetList(module, TemplateType, x => CreateParentSortTask(x, _HTagList, x.TEXT_CONSTRAINT));
        }

        /// <summary>
        /// Only re-filters a level that is already on the module's stack. Clearing LIST makes the
        /// new task's list delegate run against the rebuilt lists.
        /// </summary>
        private void ResetList(int module, int type, Func<CHECKLIST_NAVIGATION, SortTask> task) {
            var navigation = NavigationList[module].FirstOrDefault(x => x.TYPE == type);
            if (navigation == null) return;
            navigation.LIST = null;
            _Filter[module].InvokeFilter(type, task?.Invoke(navigation));
        }

        /// <summary>
        /// Sets each section's path text as "Template  /  Group  /  Section". A missing group or
        /// template leaves its part empty, because null concatenates as an empty string. The
        /// synthetic loose-item section keeps its own text.
        /// </summary>
        public static void SetSectionExtraDescription(List<InstanceObject<Instance, CHECKLIST>> templates, List<InstanceObject<Instance, CHECKLIST>> groups, List<InstanceObject<Instance, CHECKLIST>> sections) {
            foreach (var section in sections.Where(x => x.Source.REC_ID != NewItemId)) {
                var group = groups.FirstOrDefault(x => x.Source.REC_ID == section.Source.PARENT_RECID);
                var template = templates.FirstOrDefault(x => x.Source.REC_ID == group?.Source.PARENT_RECID);
                section.Source.EXTRA_DESCRIPTION = template?.Source.DESCRIPTION + "  /  " + group?.Source.DESCRIPTION + "  /  " + section.Source.DESCRIPTION;
            }
        }

        /// <summary>
        /// Shows the whole collection, narrowed only by text.
        /// </summary>
        public static SortTask CreateParentSortTask(CHECKLIST_NAVIGATION navigation, List<InstanceObject<Instance, CHECKLIST>> collection, string text = null) {
            return new SortTask(navigation, () => collection, x => ParentTextSearchDelegate(x, text));
        }

        /// <summary>
        /// Shows the entries whose group key equals the level's PARENT_RECID, or an empty list if
        /// there is none. The key is read when the filter runs.
        /// </summary>
        public static SortTask CreateParentSortTask(CHECKLIST_NAVIGATION navigation, List<SortList<string, InstanceObject<Instance, CHECKLIST>>> collection, string text = null) {
            return new SortTask(navigation, () => collection.FirstOrDefault(x => x.Key == navigation.PARENT_RECID)?.List ?? new List<InstanceObject<Instance, CHECKLIST>>(), x => ParentTextSearchDelegate(x, text));
        }

        /// <summary>
        /// Shows the tapped parent's items as a single unnamed group.
        /// </summary>
        public static SortTask CreateChildSortTask(CHECKLIST_NAVIGATION navigation, List<SortList<string, InstanceObject<Instance, CHECKLIST_ITEM>>> collection, string text = null) {
            return new SortTask(navigation, () => collection.FirstOrDefault(x => x.Key == navigation.PARENT_RECID)?.List ?? new List<InstanceObject<Instance, CHECKLIST_ITEM>>(), x => ChildTextSearchDelegate(x, text));
        }

        /// <summary>
        /// Applies the advanced filter across every item, whatever its level, and groups the
        /// matches by section.
        /// </summary>
        public static SortTask CreateChildSortTask(CHECKLIST_NAVIGATION navigation, List<InstanceObject<Instance, CHECKLIST>> section, List<InstanceObject<Instance, CHECKLIST_ITEM>> item, CHECKLIST_FILTER filter, string text = null) {
            var function = filter.ToDelegate();
            return new SortTask(navigation, () => item.Where(x => function(x.Source)).ToList(), x => ChildTextSearchDelegate(x, section, text));
        }

        public static SortTask CreateHTagChildSortTask(CHECKLIST_NAVIGATION navigation, List<InstanceObject<Instance, CHECKLIST>> htag, List<InstanceObject<Instance, CHECKLIST_ITEM>> item, CHECKLIST_FILTER filter, string text = null) {
            var function = filter.ToDelegate();
            return new SortTask(navigation, () => item.Where(x => function(x.Source)).ToList(), x => HTagChildTextSearchDelegate(x, htag, text));
        }

        /// <summary>
        /// Blank or null text returns the same collection instance. Otherwise DESCRIPTION is
        /// matched with the lower-cased text.
        /// </summary>
        public static IList ParentTextSearchDelegate(IList collection, string text) {
            if (collection == null) return new List<InstanceObject<Instance, CHECKLIST>>();
            text = text?.ToLower();
            return text?.IsNullOrWhiteSpace() ?? true ? collection : ((List<InstanceObject<Instance, CHECKLIST>>)collection).Where(x => ApplicationController.HasTextContain(text, x.Source.DESCRIPTION)).ToList();
        }

        /// <summary>
        /// Wraps the items in one group with a null key, optionally narrowed by code or
        /// description.
        /// </summary>
        public static IList ChildTextSearchDelegate(IList collection, string text) {
            if (collection == null) return new List<InstanceObject<Instance, CHECKLIST_ITEM>>();
            text = text?.ToLower();
            var r = (List<InstanceObject<Instance, CHECKLIST_ITEM>>) collection;
            return new List<SortList<InstanceObject<Instance, CHECKLIST>, InstanceObject<Instance, CHECKLIST_ITEM>>> {
                new SortList<InstanceObject<Instance, CHECKLIST>, InstanceObject<Instance, CHECKLIST_ITEM>>(null, text?.IsNullOrWhiteSpace() ?? true ? r : r.Where(x => ApplicationController.HasTextContain(text, x.Source.CHECKLISTITEM_CODE, x.Source.DESCRIPTION)).ToList())
            };
        }

        /// <summary>
        /// Every remaining item's PARENT_RECID must match a section REC_ID, or First throws. Groups
        /// are ordered by section SEQ_NUMBER, so the loose-item section (-1) comes first.
        /// </summary>
        public static IList ChildTextSearchDelegate(IList collection, List<InstanceObject<Instance, CHECKLIST>> section, string text) {
            if (collection == null) return new List<InstanceObject<Instance, CHECKLIST_ITEM>>();
            text = text?.ToLower();
            var r = (List<InstanceObject<Instance, CHECKLIST_ITEM>>) collection;
            // Null or blank text passes everything through. Otherwise items must match the text.
            return r.Where(x => (text?.IsNullOrWhiteSpace() ?? true) || ApplicationController.HasTextContain(text, x.Source.CHECKLISTITEM_CODE, x.Source.DESCRIPTION))
                    .GroupBy(x => ((CHECKLIST)x.Source).PARENT_RECID)
                    .Select(x => new SortList<InstanceObject<Instance, CHECKLIST>, InstanceObject<Instance, CHECKLIST_ITEM>>(section.First(v => v.Source.REC_ID == x.Key), x.ToList()))
                    .OrderBy(x => x.Key.Source.SEQ_NUMBER)
                    .ToList();
        }

        /// <summary>
        /// Groups items by HASHTAG and uses the matching hashtag entry as the key; each hashtag
        /// must be in htag, or First throws. No hashtag entry sets SEQ_NUMBER, so they tie, and the
        /// stable OrderBy keeps the order in which hashtags first appear.
        /// </summary>
        public static IList HTagChildTextSearchDelegate(IList collection, List<InstanceObject<Instance, CHECKLIST>> htag, string text) {
            if (collection == null) return new List<InstanceObject<Instance, CHECKLIST_ITEM>>();
            text = text?.ToLower();
            var r = (List<InstanceObject<Instance, CHECKLIST_ITEM>>) collection;
            return r.Where(x => (text?.IsNullOrWhiteSpace() ?? true) || ApplicationController.HasTextContain(text, x.Source.CHECKLISTITEM_CODE, x.Source.DESCRIPTION))
                    .GroupBy(x => x.Source.HASHTAG)
                    .Select(x => new SortList<InstanceObject<Instance, CHECKLIST>, InstanceObject<Instance, CHECKLIST_ITEM>>(htag.First(v => v.Source.REC_ID == x.Key), x.ToList()))
                    .OrderBy(x => x.Key.Source.SEQ_NUMBER)
                    .ToList();
        }

        /// <summary>
        /// View state for one row, kept apart from its data: a unique id from _IdLastCount, whether
        /// the row is expanded, and its colour. The constructors chain so each sets the id first.
        /// </summary>
        public class Instance {
            public long Id { get; }
            public bool Expanded { get; set; }
            public Color Color { get; set; }

            public Instance(long id) => Id = id;

            public Instance(long id, bool expanded) : this(id) => Expanded = expanded;

            public Instance(long id, Color color) : this(id) => Color = color;

            public Instance(long id, bool expanded, Color color) : this(id, expanded) => Color = color;
        }
    }
}
