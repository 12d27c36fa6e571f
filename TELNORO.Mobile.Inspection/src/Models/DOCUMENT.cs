/*
 * Record for one document: ids linking it to a parent document, an item and a category, plus its
 * MIME type, current and original paths, three thumbnail paths, a status and flags. Clone produces
 * a copy holding every property.
 */
using System;

using TELNORO.Common.Utilities;

namespace TELNORO.Mobile.Inspection.Models
{
    public class DOCUMENT : ICloneable<DOCUMENT>
    {
        /// <summary>
        /// Properties with internal setters can be written only inside this assembly, while the
        /// others are open to any caller.
        /// </summary>
        public int HASH_CODE { get; internal set; }

        public string DOC_ID { get; set; }

        public string PARENT_DOC_ID { get; internal set; }

        public string ITEM_ID { get; set; }

        public string CATEGORY_ID { get; set; }

        public string MIME_TYPE { get; internal set; }

        public string PATH { get; set; }

        public string ORIGINAL_PATH { get; internal set; }

        public string THUMBNAIL_LOW { get; internal set; }

        public string THUMBNAIL_MEDIUM { get; internal set; }

        public string THUMBNAIL_HIGH { get; internal set; }

        public int STATUS { get; internal set; }

        public bool EXISTED { get; internal set; }

        public string EXPECTED_NEW_FILENAME { get; internal set; }

        /// <summary>
        /// Copies every property, including the internally set ones, which code outside the
        /// assembly could not set through an initializer.
        /// </summary>
        public DOCUMENT Clone()
        {
            return new DOCUMENT {
                HASH_CODE = HASH_CODE,
                DOC_ID = DOC_ID,
                PARENT_DOC_ID = PARENT_DOC_ID,
                ITEM_ID = ITEM_ID,
                CATEGORY_ID = CATEGORY_ID,
                MIME_TYPE = MIME_TYPE,
                PATH = PATH,
                ORIGINAL_PATH = ORIGINAL_PATH,
                THUMBNAIL_LOW = THUMBNAIL_LOW,
                THUMBNAIL_MEDIUM = THUMBNAIL_MEDIUM,
                THUMBNAIL_HIGH = THUMBNAIL_HIGH,
                STATUS = STATUS,
                EXISTED = EXISTED,
                EXPECTED_NEW_FILENAME = EXPECTED_NEW_FILENAME
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
