/*
 * Edits one corrective action through committed fields and INPUT_ buffers. Revert copies the
 * committed values into the buffers, HasChanges cleans the buffers and compares, Commit copies
 * them back, and Clone duplicates both sides.
 */
using System;

using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class CORRECTIVE_ACTION_DETAIL : ICloneable<CORRECTIVE_ACTION_DETAIL>, IInputManager
    {
        public string REC_ID { get; set; }

        public string ACTION_TAKEN { get; set; }

        public string INPUT_ACTION_TAKEN { get; set; }

        public string RESOURCES { get; set; }

        public string INPUT_RESOURCES { get; set; }

        public string RESOURCES_NAME { get; set; }

        public string INPUT_RESOURCES_NAME { get; set; }

        public DateTime? START_DATE { get; set; }

        public DateTime? INPUT_START_DATE { get; set; }

        public DateTime? END_DATE { get; set; }

        public DateTime? INPUT_END_DATE { get; set; }

        public void Commit()
        {
            ACTION_TAKEN = INPUT_ACTION_TAKEN;
            RESOURCES = INPUT_RESOURCES;
            RESOURCES_NAME = INPUT_RESOURCES_NAME;
            START_DATE = INPUT_START_DATE;
            END_DATE = INPUT_END_DATE;
        }

        public void Revert()
        {
            // CRLF becomes LF on the committed side before copying, so the two sides compare equal
            // for the same text.
            ACTION_TAKEN = ACTION_TAKEN?.Replace("\r\n", "\n");

            INPUT_ACTION_TAKEN = ACTION_TAKEN;

            INPUT_RESOURCES = RESOURCES;

            INPUT_RESOURCES_NAME = RESOURCES_NAME;

            // Dates go through TruncateTime on both sides, matching what HasChanges does to the
            // buffers.
            INPUT_START_DATE = START_DATE = START_DATE.TruncateTime();

            INPUT_END_DATE = END_DATE = END_DATE.TruncateTime();
        }

        /// <summary>
        /// RESOURCES_NAME is left out of the comparison, although Commit and Revert copy it
        /// alongside RESOURCES.
        /// </summary>
        public bool HasChanges()
        {
            // Whitespace-only action text becomes null on both sides, so blank and null compare
            // equal. The buffer is then passed to Truncate with a limit of 4000.
            if (string.IsNullOrWhiteSpace(ACTION_TAKEN))
                ACTION_TAKEN = null;

            if (string.IsNullOrWhiteSpace(INPUT_ACTION_TAKEN))
                INPUT_ACTION_TAKEN = null;

            INPUT_ACTION_TAKEN = INPUT_ACTION_TAKEN.Truncate(4000);

            INPUT_START_DATE = INPUT_START_DATE.TruncateTime();

            INPUT_END_DATE = INPUT_END_DATE.TruncateTime();

            return ACTION_TAKEN != INPUT_ACTION_TAKEN ||
                   RESOURCES != INPUT_RESOURCES ||
                   START_DATE != INPUT_START_DATE ||
                   END_DATE != INPUT_END_DATE;
        }

        /// <summary>
        /// Copies both committed and buffered values, so a clone keeps any pending edit.
        /// </summary>
        public CORRECTIVE_ACTION_DETAIL Clone()
        {
            return new CORRECTIVE_ACTION_DETAIL {
                REC_ID = REC_ID,
                ACTION_TAKEN = ACTION_TAKEN,
                INPUT_ACTION_TAKEN = INPUT_ACTION_TAKEN,
                RESOURCES = RESOURCES,
                INPUT_RESOURCES = INPUT_RESOURCES,
                RESOURCES_NAME = RESOURCES_NAME,
                INPUT_RESOURCES_NAME = INPUT_RESOURCES_NAME,
                START_DATE = START_DATE,
                INPUT_START_DATE = INPUT_START_DATE,
                END_DATE = END_DATE,
                INPUT_END_DATE = INPUT_END_DATE };
        }

        /// <summary>
        /// The non-generic ICloneable entry point, which delegates to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
