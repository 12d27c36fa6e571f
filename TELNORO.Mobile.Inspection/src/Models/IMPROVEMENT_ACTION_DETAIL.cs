/*
 * Edits one improvement action through committed fields and INPUT_ buffers. Revert loads the
 * buffers, HasChanges normalizes them and compares, Commit writes them back, and Clone copies both
 * sides.
 */
using System;

using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class IMPROVEMENT_ACTION_DETAIL : ICloneable<IMPROVEMENT_ACTION_DETAIL>, IInputManager
    {
        public string REC_ID { get; set; }

        public string DESCRIPTION { get; set; }

        public string INPUT_DESCRIPTION { get; set; }

        public decimal? ACTION_CODE { get; set; }

        public decimal? INPUT_ACTION_CODE { get; set; }

        public string USER_ID { get; set; }

        public string INPUT_USER_ID { get; set; }

        public string USER_NAME { get; set; }

        public string INPUT_USER_NAME { get; set; }

        public DateTime? START_DATE { get; set; }

        public DateTime? INPUT_START_DATE { get; set; }

        public DateTime? END_DATE { get; set; }

        public DateTime? INPUT_END_DATE { get; set; }

        /// <summary>
        /// Copies the buffers as they are, since blanking and trimming happen only in HasChanges.
        /// </summary>
        public void Commit()
        {
            DESCRIPTION = INPUT_DESCRIPTION;
            ACTION_CODE = INPUT_ACTION_CODE;
            USER_ID = INPUT_USER_ID;
            USER_NAME = INPUT_USER_NAME;
            START_DATE = INPUT_START_DATE;
            END_DATE = INPUT_END_DATE;
        }

        public void Revert()
        {
            // Unlike the corrective action, the description is copied without CRLF normalization.
            INPUT_DESCRIPTION = DESCRIPTION;
            INPUT_ACTION_CODE = ACTION_CODE;
            INPUT_USER_ID = USER_ID;
            INPUT_USER_NAME = USER_NAME;
            // The committed dates are passed through TruncateTime and written back, so both sides
            // hold the same form.
            INPUT_START_DATE = START_DATE = START_DATE.TruncateTime();
            INPUT_END_DATE = END_DATE = END_DATE.TruncateTime();
        }

        /// <summary>
        /// Mutates the description and date buffers before comparing. USER_NAME is not compared,
        /// only USER_ID.
        /// </summary>
        public bool HasChanges()
        {
            if (string.IsNullOrWhiteSpace(DESCRIPTION))
                DESCRIPTION = null;

            if (string.IsNullOrWhiteSpace(INPUT_DESCRIPTION))
                INPUT_DESCRIPTION = null;

            // Blanks become null before the buffer is passed to Truncate with a limit of 120, so a
            // whitespace-only entry compares equal to a null description.
            INPUT_DESCRIPTION = INPUT_DESCRIPTION.Truncate(120);

            INPUT_START_DATE = INPUT_START_DATE.TruncateTime();

            INPUT_END_DATE = INPUT_END_DATE.TruncateTime();

            // ACTION_CODE is decimal?, so != is lifted: null equals null, and null differs from
            // any value.
            return DESCRIPTION != INPUT_DESCRIPTION ||
                   ACTION_CODE != INPUT_ACTION_CODE ||
                   USER_ID != INPUT_USER_ID ||
                   START_DATE != INPUT_START_DATE ||
                   END_DATE != INPUT_END_DATE;
        }

        public IMPROVEMENT_ACTION_DETAIL Clone()
        {
            // Duplicates both committed and buffered values, so pending edits travel with the
            // clone.
            return new IMPROVEMENT_ACTION_DETAIL
            {
                REC_ID = REC_ID,
                DESCRIPTION = DESCRIPTION,
                INPUT_DESCRIPTION = INPUT_DESCRIPTION,
                ACTION_CODE = ACTION_CODE,
                INPUT_ACTION_CODE = INPUT_ACTION_CODE,
                USER_ID = USER_ID,
                INPUT_USER_ID = INPUT_USER_ID,
                USER_NAME = USER_NAME,
                INPUT_USER_NAME = INPUT_USER_NAME,
                START_DATE = START_DATE,
                INPUT_START_DATE = INPUT_START_DATE,
                END_DATE = END_DATE,
                INPUT_END_DATE = INPUT_END_DATE
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
