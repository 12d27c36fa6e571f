/*
 * Builds a fixed list of labelled rows describing one checklist item, loading the item's details
 * asynchronously once the controller has loaded and then asking the activity to redraw. The item
 * passed at construction supplies the record id used for the lookup. ControllerLoaded appends nine
 * rows in a set order, and each row carries a text colour that defaults to black.
 */
using Android.Framework.Core.Attribute;
using Android.Framework.Core.UIKit;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Style.Android;
using InspectionAndroid.Activities;
using Plugin.DeviceInfo.Abstractions;
using System.Collections.Generic;
using System.Reflection;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(ReportChecklistItemInfoActivity), Idiom.Phone, Idiom.Tablet)]
    public class ReportChecklistItemInfoController : RootController
    {
        /// <summary>
        /// One label and value row; the two-argument constructor gives black text, while the
        /// three-argument one lets a row such as Priority carry its own colour.
        /// </summary>
        public class Instance
        {
            public string Title { get; set; }

            public string Description { get; set; }

            public Android.Graphics.Color Color { get; }

            public Instance(string title, string description) 
            {
                this.Title = title;
                this.Description = description;
                this.Color = Android.Graphics.Color.Black;
            }

            public Instance(string title, string description, Android.Graphics.Color color)
            {
                this.Title = title;
                this.Description = description;
                this.Color = color;
            }
        }

        #region field
        #endregion

        #region property

        public string Navigation { get; }

        /// <summary>
        /// Read from Item on every access; it is the key passed to the detail lookup.
        /// </summary>
        public string Id { get => Item.CHECKLISTITEM_RECID; }

        public CHECKLIST_ITEM Item { get; }

        public List<Instance> ItemList { get; } = new List<Instance>();

        #endregion 

        #region constructor

        public ReportChecklistItemInfoController(string navigation, CHECKLIST_ITEM item)
        {
            Navigation = navigation;
            Item = item;
        }

        #endregion

        #region protected override

        /// <summary>
        /// Rows are appended to ItemList, not replacing it, and the exception wrapper receives the
        /// activity and this method for reporting.
        /// </summary>
        protected override async void ControllerLoaded()
        {
            await ApplicationController.ConEx.ExceptionAsync(async () => 
            { 
                // The lookup may return null; every row then still appears, with a null
                // description, because each field is read through ?.
                var item = await ReportChecklist.GetChecklistItemInfoAsync(Id);
                ItemList.Add(new Instance("Description", item?.DESCRIPTION));
                ItemList.Add(new Instance("Comment", item?.COMMENTS));
                ItemList.Add(new Instance("SIRE Ref No", item?.SIRE_REF));
                ItemList.Add(new Instance("Others Ref No 1", item?.OTHER_REF_1));
                ItemList.Add(new Instance("Others Ref No 2", item?.OTHER_REF_2));
                ItemList.Add(new Instance("Others Ref No 3", item?.OTHER_REF_3));
                ItemList.Add(new Instance("Others Ref No 4", item?.OTHER_REF_4));
                // This row is added with no value in every case.
                ItemList.Add(new Instance("Item Severity Rating", null));
                // Null priority gives black, the exact string "High" gives the danger colour, and
                // any other value, e.g. "Low" or "high", gives the theme colour.
                ItemList.Add(new Instance("Priority", item?.PRIORITY_STATUS, item?.PRIORITY_STATUS == null ? Android.Graphics.Color.Black : (item?.PRIORITY_STATUS == "High" ? UITheme.Color.Danger : UITheme.Color.Theme)));
                IUIActivity.NotifyDataSetChanged();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        #endregion
    }
}
