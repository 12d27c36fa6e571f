/*
 * Shows a list of checklist filter toggles by pairing each title with the CHECKLIST_FILTER
 * property at the same position, read and written by reflection. Category rows the report does not
 * include are dropped before display. This relies on GetProperties returning exactly these
 * thirteen bool properties in the order of Titles. Submit writes the toggles back into Filter and
 * raises OnSubmitted with it, or with null when nothing is selected, then closes the screen.
 */
namespace InspectionAndroid.Controllers
{
    using Android.Framework.Core.Application;
    using Android.Framework.Core.Attribute;
    using TELNORO.Mobile.Inspection.Models;
    using InspectionAndroid.Activities;
    using Plugin.DeviceInfo.Abstractions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    [Navigation(typeof(ReportChecklistFilterActivity), Idiom.Phone, Idiom.Tablet)]
    public class ReportChecklistFilterController : RootController
    {
        /// <summary>
        /// A title's array index is both its Instance Id and its index into _Properties, so
        /// reordering either side breaks the mapping.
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
            "High Priority",
            "With Attachment",
            "Without Attachment",
            "Synced",
            "Not Synced"
        };

        private PropertyInfo[] _Properties;

        public event Action<CHECKLIST_FILTER> OnSubmitted;

        public REPORT_INFO Report { get; }

        public CHECKLIST_FILTER Filter { get; }

        public int LastCategoryIndex
        {
            get; private set;
        }

        public int InCompletedItemIndex
        {
            get; private set;
        }

        public List<Instance> ItemList { get; private set; } = new List<Instance>();

        public ReportChecklistFilterController(REPORT_INFO report, CHECKLIST_FILTER filter = null)
        {
            Report = report;
            // Without a passed filter, the toggles start from a new CHECKLIST_FILTER's default
            // values.
            Filter = filter ?? new CHECKLIST_FILTER();
        }

        protected override void ControllerLoaded()
        {
            // 1 is the value of the report's include flags that keeps a category row.
            var temp = 1;
            _Properties = typeof(CHECKLIST_FILTER).GetProperties();
            // The cast throws if a property is not bool, and indexing fails if there are fewer
            // properties than titles.
            this.ItemList = Titles.Select( (x, i) => new Instance(i, x, (bool)_Properties[i].GetValue(Filter))).ToList();
            // After removals, Id no longer equals list position, which is why the rows are found
            // by Id.
            if (Report.INCL_NC != temp)
            {
                ItemList.Remove(ItemList.First(x => x.Id == 2));
            }
            if(Report.INCL_OBS != temp)
            {
                ItemList.Remove(ItemList.First(x => x.Id == 3));
            }
            if(Report.INCL_DEF != temp)
            {
                ItemList.Remove(ItemList.First(x => x.Id == 4));
            }
            // Ids 5 and 6 are never removed, so LastCategoryIndex is always the "Not Seen" row;
            // with all categories kept, Id 7 sits at index 7 and the result is 5, and with all
            // three removed it is at 4 and the result is 2.
            InCompletedItemIndex = ItemList.IndexOf(ItemList.First(x => x.Id == 7));
            LastCategoryIndex = this.InCompletedItemIndex - 2;
            IUIActivity.NotifyDataSetChanged();
        }

        public void Submit()
        {
            // Rows removed for the report leave their Filter property unchanged.
            if (ItemList.Any(x => x.Selected))
            {
                ItemList.ForEach(x => _Properties[x.Id].SetValue(Filter, x.Selected));
                OnSubmitted?.Invoke(Filter);
            }
            else
            {
                // Filter itself is not modified on this path, so it keeps any earlier values.
                OnSubmitted?.Invoke(null);
            }
            UIActivity?.PopOrFinishActivity();
        }

        public void SelectAt(int position)
        {
            // position is an index into the list after removals, not a title Id.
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
