/*
 * Carries one navigation step: a TYPE fixed at construction, an optional parent id, description
 * and text constraint, and untyped LIST and RESULT collections that callers fill.
 */
using System.Collections;

namespace TELNORO.Mobile.Inspection.Models
{
    public class CHECKLIST_NAVIGATION
    {
        public int TYPE { get; }

        public string PARENT_RECID { get; set; }

        public string DESCRIPTION { get; set; }

        public string TEXT_CONSTRAINT { get; set; }

        public IList LIST { get; set; }

        public IList RESULT { get; set; }

        public CHECKLIST_NAVIGATION(int type)
        {
            TYPE = type;
        }

        public CHECKLIST_NAVIGATION(int type, string description)
            : this(type)
        {
            DESCRIPTION = description;
        }
    }
}
