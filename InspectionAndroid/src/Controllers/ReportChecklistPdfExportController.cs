/*
 * Builds the toggle list for PDF export options, pairing each title with the
 * CHECKLIST_PDF_EXPORT_OPTION property at the same position through reflection. Category rows the
 * report does not include are removed, just as in the checklist filter screen. Submit requires at
 * least one row other than the final image row, writes every row into Option, closes the screen,
 * and then raises OnSubmitted. Errors, including the input error, go through the ConEx wrapper.
 */
namespace InspectionAndroid.Controllers
{
    using Android.Framework.Core.Application;
    using Android.Framework.Core.Attribute;
    using TELNORO.Common.Utilities.Exception;
    using TELNORO.Mobile.Inspection.Models;
    using TELNORO.Style.Android;
    using InspectionAndroid.Activities;
    using Plugin.DeviceInfo.Abstractions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    [Navigation(typeof(ReportChecklistPdfExportActivity), Idiom.Phone, Idiom.Tablet)]
    public class ReportChecklistPdfExportController : RootController
    {
        /// <summary>
        /// The last title is an output option, not a status; it is never removed, so it always
        /// stays the last row.
        /// </summary>
        public static readonly string[] Titles = new[]
        {
            "Compliance",
            "Not Applicable",
            "Non-Conformity",
            "Observation",
            "Deficientcy",
            "Not Seen",
            "Completed",
            "Not Completed",
            "Include Image"
        };

        private PropertyInfo[] _Properties;

        public event Action<CHECKLIST_PDF_EXPORT_OPTION> OnSubmitted;

        public REPORT_INFO Report { get; }

        public int LastCategoryIndex
        {
            get; private set;
        }

        public int InCompletedItemIndex
        {
            get; private set;
        }

        /// <summary>
        /// A new option object for each controller, so the initial toggles are that type's default
        /// property values.
        /// </summary>
        public CHECKLIST_PDF_EXPORT_OPTION Option { get; } = new CHECKLIST_PDF_EXPORT_OPTION();

        public List<Instance> ItemList { get; private set; } = new List<Instance>();

        public ReportChecklistPdfExportController(REPORT_INFO report)
        {
            Report = report;
        }

        protected override void ControllerLoaded()
        {
            var temp = 1;
            _Properties = typeof(CHECKLIST_PDF_EXPORT_OPTION).GetProperties();
            // This depends on the property order matching Titles and on each property being bool.
            this.ItemList = Titles.Select((x, i) => new Instance(i, x, (bool)_Properties[i].GetValue(Option))).ToList();
            if (Report.INCL_NC != temp)
            {
                ItemList.Remove(ItemList.First(x => x.Id == 2));
            }
            if (Report.INCL_OBS != temp)
            {
                ItemList.Remove(ItemList.First(x => x.Id == 3));
            }
            if (Report.INCL_DEF != temp)
            {
                ItemList.Remove(ItemList.First(x => x.Id == 4));
            }
            // As in the filter screen, this always lands on "Not Seen": for example, with Ids 2–4
            // removed, Id 7 is at index 4, giving 2.
            InCompletedItemIndex = ItemList.IndexOf(ItemList.First(x => x.Id == 7));
            LastCategoryIndex = this.InCompletedItemIndex - 2;
            IUIActivity.NotifyDataSetChanged();
        }

        public async void Submit()
        {
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // SkipLast(1) drops "Include Image", so choosing only the image row still raises
                // the input error.
                if (!ItemList.SkipLast(1).Any(x => x.Selected))
                {
                    throw new InputException("Please select an item");
                }

                // Removed category rows keep Option's default values.
                ItemList.ForEach(x => _Properties[x.Id].SetValue(Option, x.Selected));
                // The screen closes before the event fires, so handlers run after it is gone.
                await UIActivity.PopOrFinishActivityAsync();
                OnSubmitted?.Invoke(Option);
            }, Activity, MethodBase.GetCurrentMethod());
        }

        public void SelectAt(int position)
        {
            var item = ItemList[position];
            item.Selected = !item.Selected;
        }

        public class Instance
        {
            public long Id { get; set; }
            public string Title { get; set; }
            public bool Selected { get; set; }
            public Instance(long id, string title, bool selected)
            {
                Id = id;
                Title = title;
                Selected = selected;
            }
        }
    }
}
