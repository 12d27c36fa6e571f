/*
 * Lists reports, loads them asynchronously, and narrows them by search text through a Filter whose
 * OnPerformFilter computes the matches and whose OnPublishResult shows them. ReportList.List holds
 * every report, and ResultList holds the filtered subset that the screen and the position-based
 * actions use. While the screen is presented, configuration events insert, replace or remove
 * single reports and then rerun the last search. A reset clears everything; the list reloads at
 * once if its tab is selected, or otherwise on the next ViewStart.
 */
namespace InspectionAndroid.Controllers
{
    using Android.Framework.Core.Application;
    using Android.Framework.Core.Attribute;
    using Android.Framework.Core.UIKit;
    using Android.OS;
    using Android.Util;
    using TELNORO.Common.Utilities;
    using TELNORO.Common.Utilities.Extension;
    using TELNORO.Common.Utilities.Models;
    using TELNORO.Common.Utilities.Service;
    using TELNORO.Mobile.Inspection;
    using TELNORO.Mobile.Inspection.Models;
    using InspectionAndroid.Activities;
    using InspectionAndroid.Interfaces;
    using Plugin.DeviceInfo.Abstractions;
    using System.Collections.Generic;
    using System;
    using System.Reflection;
    using System.Linq;
    using TELNORO.Style.Android;

    [Navigation(typeof(ReportOverviewActivity), Idiom.Phone, Idiom.Tablet)]
    public class ReportOverviewController : RootController<IReportOverviewActivity>
    {
        public class Instance
        {
            /// <summary>
            /// Set from RPT_REC's hash code.
            /// </summary>
            public long Id { get; set; }
        }

        public const string DateFormat = "dd/MM/yyyy";
        private Filter _Filter;
        private bool _HasReset;
        private bool _IsLoading;

        /// <summary>
        /// Lets a report change rerun the search that was last applied.
        /// </summary>
        public string LastSearchText => _Filter.LastConstraint?.ToString();

        public bool IsLoading => _IsLoading;

        public bool HasReset => _HasReset;

        public FilterList<InstanceObject<Instance, REPORT_INFO>> ReportList { get; private set; }
            = new FilterList<InstanceObject<Instance, REPORT_INFO>>();

        protected override void ViewCreate(Bundle bundle)
        {
            base.ViewCreate(bundle);
            ApplicationController.ConEx.Exception(() =>
            {
                // Created here, so SearchResult called before ViewCreate would find no filter.
                _Filter = new Filter(500);
                _Filter.OnPerformFilter += Filter_OnPerformFilter;
                _Filter.OnPublishResult += Filter_OnPublishResult;
            }, Activity, MethodBase.GetCurrentMethod());
        }

        protected override void ControllerLoaded()
        {
            IActivity.Reset();
            Refresh();
        }

        /// <summary>
        /// Clearing _HasReset stops ViewStart from reloading again; _IsLoading is reset after the
        /// wrapper too, so it ends false even when the fetch fails.
        /// </summary>
        public async void Refresh()
        {
            _IsLoading = true;
            _HasReset = false;
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // Replaces the whole source list; the filtered view updates only when SearchResult
                // runs next.
                ReportList.List = InstanceObject.ToInstanceList(await Report.GetReportInfoAsync(), x => new Instance { Id = x.RPT_REC.GetHashCode() });
                _IsLoading = false;
                SearchResult(IActivity.SearchText);
            }, Activity, MethodBase.GetCurrentMethod());
            _IsLoading = false;
        }

        protected override void ViewPresented()
        {
            // Handlers live only while the screen is presented; ViewDismissed must remove the same
            // pair, or events would be handled twice after re-presenting.
            Configuration.ReportChanged += ReportChanged;
            Configuration.Reset += Reset;
        }

        protected override void ViewDismissed()
        {
            Configuration.ReportChanged -= ReportChanged;
            Configuration.Reset -= Reset;
        }

        protected override void ViewStart()
        {
            // Completes a reload that was deferred because the reset arrived while this tab was
            // not selected.
            if (_HasReset)
            {
                Refresh();
            }
        }

        public void SearchResult(string text)
        {
            _Filter.InvokeFilterWithInterval(text);
        }

        public void PresentReportDetail(int position = -1)
        {
            // position indexes the filtered ResultList, not the full list; -1 passes null instead
            // of a report.
            var controller = new ReportDetailController(position == -1 ? null : ReportList.ResultList[position].Source);
            IUIActivity?.StartActivity(ApplicationController.GetNavController(controller));
        }

        public void PresentReportChecklist(int position)
        {
            var controller = new ReportChecklistController(ReportList.ResultList[position].Source);
            IUIActivity?.StartActivity(ApplicationController.GetNavController(controller));
        }

        private void ReportChanged(int mode, REPORT_INFO report)
        {
            // While a reset is pending, single changes are skipped because Refresh will reload
            // everything.
            if (_HasReset)
            {
                return;
            }
            // 12 inserts at the top and 11 replaces in place; any other mode is treated as a
            // removal.
            if (mode == 12)
            {
                ReportList.List.Insert(0, new InstanceObject<Instance, REPORT_INFO>(new Instance { Id = report.RPT_REC.GetHashCode() }, report));
            }
            else if (mode == 11)
            {
                // Replaces the report only when it is already in the list.
                var index = ReportList.List.FindIndex(x => x.Source.RPT_REC == report.RPT_REC);
                if (index >= 0)
                {
                    ReportList.List[index] = new InstanceObject<Instance, REPORT_INFO>(new Instance { Id = report.RPT_REC.GetHashCode() }, report);
                }
            }
            else
            {
                // If the report is absent, FirstOrDefault yields null and Remove changes nothing.
                ReportList.List.Remove(ReportList.List.FirstOrDefault(x => x.Source.RPT_REC == report.RPT_REC));
            }
            // Rebuilds ResultList so the change shows under the current search.
            SearchResult(LastSearchText);
        }

        private void Reset(object sender, EventArgs e)
        {
            // Marked only when already loaded; an unloaded controller refreshes through
            // ControllerLoaded anyway.
            _HasReset = IsControllerLoaded;
            ReportList.List.Clear();
            // The assignment clears the search box and sends a null constraint, showing the full
            // (now empty) list.
            SearchResult(IActivity.SearchText = null);
            IActivity.Reset();
            // Goes up two parents to the tab bar, and refreshes now only if this controller's
            // navigation parent is the selected tab.
            if ((UIActivity.ParentActivity.ParentActivity as UITabBarActivity).SelectedActivity == UIActivity.ParentActivity)
            {
                Refresh();
            }
        }

        private object Filter_OnPerformFilter(object sender, DataFilterEventArgs e)
        {
            // A blank constraint returns the full list instance itself; otherwise the lowercased
            // text is matched against five report fields.
            var constraint = e.Constraint?.ToString().ToLower();
            return !constraint.IsNullOrWhiteSpace() ? ReportList.List
                .Where(x => ApplicationController.HasTextContain(constraint,
                    x.Source.INSPECT_DESCRIPTION,
                    x.Source.PORT_DESCRIPTION,
                    x.Source.AUDITOR_NAME,
                    x.Source.TITLE,
                    x.Source.TMPL_DESCRIPTION)).ToList() : ReportList.List;
        }

        private void Filter_OnPublishResult(object sender, DataFilterEventArgs e)
        {
            ApplicationController.ConEx.Exception(() =>
            {
                // The filtered list replaces ResultList before the adapter is told to redraw.
                ReportList.ResultList = e.Result.As<List<InstanceObject<Instance, REPORT_INFO>>>();
                UIActivity?.NotifyDataSetChanged();
            }, Activity, MethodBase.GetCurrentMethod());
        }
    }
}
