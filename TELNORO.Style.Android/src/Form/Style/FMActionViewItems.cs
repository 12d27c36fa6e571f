/*
 * Plain data record for one action item: an optional numeric ID and creation time, three text
 * fields and three flags, with no behavior.
 */
using System;

namespace TELNORO.Style.Android.Form.Style
{
    public class FMActionViewItems
    {
        public int? ID { get; set; }

        public string Title { get; set; }

        public string Comment { get; set; }

        public string Attachments { get; set; }

        public bool IsApplied { get; set; }

        public bool NASelected { get; set; }

        public bool IsExpanded { get; set; }

        public DateTime? CreatedDate { get; set; }
    }
}
