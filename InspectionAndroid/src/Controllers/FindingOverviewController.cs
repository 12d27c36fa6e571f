/*
 * Holds the report events shown in a list screen and keeps the activity's list view in step with
 * it. ControllerLoaded resets the activity and loads the list. While the view is presented,
 * Configuration events either patch single rows or, on a reset, clear everything. TakePhoto,
 * PresentFindingDetail and PresentMediaPreview open other controllers for a new photo, an existing
 * entry or its documents.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Framework.Core.Attribute;
using Android.Framework.Core.Application;
using Android.Framework.Core.UIKit;
using Android.Net;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Style.Android;
using InspectionAndroid.Activities;
using System;
using System.Reflection;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(FindingOverviewActivity), Plugin.DeviceInfo.Abstractions.Idiom.Phone, 
        Plugin.DeviceInfo.Abstractions.Idiom.Tablet)]
    public class FindingOverviewController : RootController<IReset>
    {
        public List<REPORT_EVENT_INFO> ReportList { get; private set; } = new List<REPORT_EVENT_INFO>();

        /// <summary>
        /// Reset sets this to IsControllerLoaded and Refresh clears it. While it is true,
        /// ReportChanged ignores events and ViewStart triggers a reload.
        /// </summary>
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
                ReportList = await ReportEvent.GetReportInfoAsync();
                IUIActivity.NotifyDataSetChanged();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        protected override void ViewPresented()
        {
            // Each subscription is removed again in ViewDismissed, so list patches only happen
            // while the view is presented.
            Configuration.ReportEventChanged += ReportChanged;
            Configuration.Reset += Reset;
        }

        protected override void ViewDismissed()
        {
            Configuration.ReportEventChanged -= ReportChanged;
            Configuration.Reset -= Reset;
        }
        
        protected override void ViewStart()
        {
            if (_HasReset) Refresh();
        }

        public async void TakePhoto()
        {
            TELNOROIndicator.ShowLoading();
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                Android.Net.Uri uri;
                // A null URI from the camera ends the lambda early. TELNOROIndicator.Hide still
                // runs, because it sits outside the lambda.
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
            // A position of -1 opens the detail screen with no report, as TakePhoto does with a
            // freshly filled DocumentManager. Any other value must be a valid ReportList index.
            IUIActivity.StartActivity(ApplicationController
                .GetNavController(new FindingDetailController(position == -1 ? null :
                    ReportList[position], manager)));
        }

        /// <summary>
        /// Sequence for ReportList
        /// </summary>
        /// <param name="section"></param>
        /// <param name="position"></param>
        public void PresentMediaPreview(int section, int position)
        {
            // section picks the report whose DOCUMENT_MANAGER is previewed, and position is the
            // document to start at. The preview opens read-only.
            MediaPreviewController mediaPreview = new(manager: ReportList[section].DOCUMENT_MANAGER, 
                position, editable: false);
            UIActivity?.StartActivity(mediaPreview);
        }


        void ReportChanged(int mode, REPORT_EVENT_INFO report)
        {
            if (_HasReset) return;
            // Mode 12 inserts at the top, mode 11 replaces the entry with the same RPT_REC, and
            // any other mode removes it. An RPT_REC not in the list is ignored. Example: with [A,
            // B], mode 11 for B updates index 1 only.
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
            _HasReset = IsControllerLoaded;
            ReportList.Clear();
            IUIActivity.NotifyDataSetChanged();
            IActivity.Reset();
            // The activity sits two levels below a UITabBarActivity. The list reloads at once only
            // if this tab is the selected one; otherwise _HasReset stays set and the next
            // ViewStart reloads it.
            var selectedActivity = ((UIActivity.ParentActivity.ParentActivity as UITabBarActivity).SelectedActivity);
            if (selectedActivity == UIActivity.ParentActivity) Refresh();
        }
    }
}
