/*
 * Builds a filter over checklist items from the export options, using each item's buffered
 * category index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELNORO.Mobile.Inspection.Models
{
    public class CHECKLIST_PDF_EXPORT_OPTION
    {
        public bool COMPLIANCE { get; set; }

        public bool NOT_APPLICABLE { get; set; }

        public bool NON_CONFORMITY { get; set; }

        public bool OBSERVATION { get; set; }

        public bool DEFICIENCY { get; set; }

        public bool NOT_SEEN { get; set; }

        public bool COMPLETED { get; set; } = true;

        public bool NOT_COMPLETED { get; set; } = true;

        public bool INCLUDE_IMAGE { get; set; } = true;

        public Func<CHECKLIST_ITEM, bool> ToDelegate()
        {
            var master = new List<Func<CHECKLIST_ITEM, bool>>();

            // Each true flag contributes its position in this array, from 0 for COMPLIANCE to 5
            // for NOT_SEEN, and that position is compared directly with INPUT_CATEGORY_INDEX. For
            // example, setting only OBSERVATION gives [3].
            var categories = new[] { COMPLIANCE, NOT_APPLICABLE, NON_CONFORMITY, OBSERVATION, DEFICIENCY, NOT_SEEN }.Select((x, i) => x ? i : -1).Where(x => x != -1).ToArray();

            var section_1 = new List<Func<CHECKLIST_ITEM, bool>>();

            // COMPLETED widens the filter only when no category is picked. Once categories are
            // picked, a completed item must match one of them.
            if (COMPLETED && categories.Length == 0)
                section_1.Add(x => x.INPUT_CATEGORY_INDEX != -1);

            else if (categories.Length != 0)
                section_1.Add(x => categories.Any(v => x.INPUT_CATEGORY_INDEX == v));

            if (NOT_COMPLETED)
                section_1.Add(x => x.INPUT_CATEGORY_INDEX == -1);

            // The sections are ORed. If nothing was added, master stays empty and All returns
            // true, so every item passes.
            if (section_1.Count != 0)
                master.Add(x => section_1.Any(v => v(x)));

            return x => master.All(v => v(x));
        }
    }
}
