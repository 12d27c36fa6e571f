/*
 * Holds a checklist navigation with two delegates: ListTask produces a list, and ResultTask turns
 * a list into another. The one-argument constructor leaves both delegates null.
 */
using System;
using System.Collections;


namespace TELNORO.Mobile.Inspection.Models
{
    public class SortTask
    {
        public CHECKLIST_NAVIGATION Navigation { get; }
        public Func<IList> ListTask { get; set; }
        public Func<IList, IList> ResultTask { get; set; }
        public SortTask(CHECKLIST_NAVIGATION navigation) => Navigation = navigation;
        public SortTask(CHECKLIST_NAVIGATION navigation, Func<IList> list, Func<IList, IList> result)
        {
            Navigation = navigation;
            ListTask = list;
            ResultTask = result;
        }
    }
}
