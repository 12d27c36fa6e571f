/*
 * Shows a single list that merges reports and report events, both typed as IREPORT_INFO, and keeps
 * it in step with the activity's list view. Refresh loads both kinds, keeps untransferred ones and
 * sorts them newest first. Two Configuration events patch single rows for either kind, and a reset
 * clears the list until this tab is shown again. The Present methods open other screens for an
 * entry, cast back to its concrete type, or open synchronisation, database restore and the menu.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Framework.Core.Attribute;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using InspectionAndroid.Activities;
using System;
using TELNORO.Style.Android;
using InspectionAndroid.Interfaces;
using Android.Framework.Core.UIKit;
using Android.Net;
using System.Reflection;
using Android.Framework.Core.Application;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(HomeActivity), Plugin.DeviceInfo.Abstractions.Idiom.Phone, 
        Plugin.DeviceInfo.Abstractions.Idiom.Tablet)]
    public class HomeController : RootController<IReset>
    {
        public const string DateFormat = "dd/MM/yyyy";

        /// <summary>
        /// Holds REPORT_INFO and REPORT_EVENT_INFO items side by side, so each Present method must
        /// be given an index of the matching kind.
        /// </summary>
        public List<IREPORT_INFO> ReportList { get; private set; } = new List<IREPORT_INFO>();

        bool _HasReset;
        protected override void ControllerLoaded()
        {
            IActivity.Reset();
            Refresh();
        }

        public async void Refresh()
        {
            // Cleared before loading so that change events arriving after the reload are applied
            // again.
            _HasReset = false;
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                var report = await Report.GetReportInfoAsync();
                var reportEvent = await ReportEvent.GetReportInfoAsync();
                // Both sources are merged before filtering, so one ordering covers them together.
                var queriedReportList = report.Cast<IREPORT_INFO>().Concat(reportEvent.Cast<IREPORT_INFO>());
                // Only items with IS_TRANSFER equal to 0 stay, sorted by REC_CREDATE descending.
                // Example: items created at times 5, 9 and 7 end up ordered 9, 7, 5, whatever
                // their kind.
                ReportList = queriedReportList.Where(x => x.IS_TRANSFER == 0).OrderByDescending(x => x.REC_CREDATE).ToList();

                IUIActivity.NotifyDataSetChanged();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        protected override void ViewPresented()
        {
            // Every subscription here is removed in ViewDismissed, so the list is only patched
            // while the view is presented.
            Configuration.ReportChanged += ReportChanged;
            Configuration.ReportEventChanged += ReportEventChanged;
            Configuration.Reset += Reset;
        }

        protected override void ViewDismissed()
        {
            Configuration.ReportChanged -= ReportChanged;
            Configuration.ReportEventChanged -= ReportEventChanged;
            Configuration.Reset -= Reset;
        }
        
        protected override void ViewStart()
        {
            if (_HasReset) Refresh();
        }

        public void Synchronize()
        {
            IUIActivity.StartActivity(new ServerConnectionController(AppSetting.DB_PATH, AppSetting.USER, 
                true, true));
        }

        public async void TakePhoto()
        {
            TELNOROIndicator.ShowLoading();
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                Android.Net.Uri uri;
                // A null URI ends the lambda early. The indicator is still hidden afterwards,
                // because Hide runs outside the lambda.
                if ((uri = await CameraAsync(IUIActivity)) == null) return;

                DocumentManager manager = new();
                await manager.AddAsync(null, path: Android.Framework.Core.Application.UriParse.GetPath(MainActivity, uri));
                PresentFindingDetail(manager: manager);
            }, Activity, MethodBase.GetCurrentMethod());
            TELNOROIndicator.Hide();
        }

        /// <summary>
        /// Position only for ReportList
        /// </summary>
        /// <param name="position"></param>
        /// <param name="manager"></param>
        public void PresentFindingDetail(int position = -1, DocumentManager manager = null)
        {
            // position -1 opens the screen with no report. Otherwise the item at position must be
            // a REPORT_EVENT_INFO, or the cast throws InvalidCastException.
            IUIActivity.StartActivity(ApplicationController
                .GetNavController(new FindingDetailController(position == -1 ? null : 
                        (REPORT_EVENT_INFO)ReportList[position], manager)));
        }

        public void PresentRestoreDatabase()
        {
            IUIActivity.StartActivity(new RestoreDatabaseController(true));
        }

        /// <summary>
        /// Position only for ReportList
        /// </summary>
        /// <param name="position"></param>
        public void PresentReportDetail(int position = -1)
        {
            // Same rule as PresentFindingDetail, but the entry must be a REPORT_INFO.
            ReportDetailController controller = new(position == -1 ? null : 
                (REPORT_INFO)ReportList[position]);
            IUIActivity.StartActivity(ApplicationController.GetNavController(controller));
        }

        /// <summary>
        /// Position only for ReportList
        /// </summary>
        /// <param name="position"></param>
        public void PresentReportChecklist(int position)
        {
            // No -1 case here: position must index a REPORT_INFO entry.
            ReportChecklistController controller = new((REPORT_INFO)ReportList[position]);
            IUIActivity.StartActivity(ApplicationController.GetNavController(controller));
        }
        

        void ReportChanged(int mode, REPORT_INFO report)
        {
            if (_HasReset) return;
            // Mode 12 inserts at the top, mode 11 replaces the entry with the same RPT_REC, and
            // any other mode removes it. Matching looks only at RPT_REC across both kinds in the
            // merged list.
            if (mode == 12)
            {
                ReportList.Insert(0, report);
                IUIActivity.NotifyItemInserted(0);
                return;
            }
            if (mode == 11)
            {
                int index = ReportList.FindIndex(x => x.RPT_REC == report.RPT_REC);
                if (index == -1) return;
                ReportList[index] = report;
                IUIActivity.NotifyItemChanged(index);
            }
            else
            {
                int index = ReportList.FindIndex(x => x.RPT_REC == report.RPT_REC);
                if (index == -1) return;
                ReportList.RemoveAt(index);
                IUIActivity.NotifyItemRemoved(index);
            }
        }

        void ReportEventChanged(int mode, REPORT_EVENT_INFO report)
        {
            if (_HasReset) return;
            // Same handling as ReportChanged, applied to report events in the shared list.
            if (mode == 12)
            {
                ReportList.Insert(0, report);
                IUIActivity.NotifyItemInserted(0);
                return;
            }
            if (mode == 11)
            {
                int index = ReportList.FindIndex(x => x.RPT_REC == report.RPT_REC);
                if (index == -1) return;
                ReportList[index] = report;
                IUIActivity.NotifyItemChanged(index);
            }
            else
            {
                int index = ReportList.FindIndex(x => x.RPT_REC == report.RPT_REC);
                if (index == -1) return;
                ReportList.RemoveAt(index);
                IUIActivity.NotifyItemRemoved(index);
            }
        }

        void Reset(object sender, EventArgs e)
        {
            // Empties the list and view at once. It reloads immediately only when this tab's
            // parent is the selected tab of the UITabBarActivity two levels up; otherwise
            // ViewStart reloads later.
            _HasReset = IsControllerLoaded;
            ReportList.Clear();
            IUIActivity.NotifyDataSetChanged();
            IActivity.Reset();
            var selectedActivity = ((UIActivity.ParentActivity.ParentActivity as UITabBarActivity).SelectedActivity);
            if (selectedActivity == UIActivity.ParentActivity) Refresh();
        }

        public static void PresentMenu(Activity activity)
        {
            ((Android.Framework.Core.UIKit.IUIActivity)activity).StartActivity<MenuController>();
        }
    }
}
