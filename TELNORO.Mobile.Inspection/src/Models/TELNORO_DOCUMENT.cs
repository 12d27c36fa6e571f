/*
 * Declares the sqlite-net row describing one stored document through its string key, name, paths,
 * revision and file extension, with no byte-array column in the row.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
    /// <summary>
    /// Metadata for a stored document, keyed by DOC_ID. Items link to it through TELNORO_ITEMDOC,
    /// which lets one document serve many items.
    /// </summary>
    public class TELNORO_DOCUMENT : IBASSEntity
    {
        [PrimaryKey]
        public string DOC_ID { get; set; } = null;

        public string DOCCLASS_ID { get; set; } = null;

        public string NAME { get; set; } = null;

        public string XPATH { get; set; } = null;

        public string FILEPATH_ORG { get; set; } = null;

        public string REVISION { get; set; } = null;

        public string BOOKMARK { get; set; } = null;

        /// <summary>
        /// BOOKMARK_NO is a separate numeric column, and nothing here ties it to BOOKMARK above.
        /// </summary>
        public decimal? BOOKMARK_NO { get; set; } = null;

        /// <summary>
        /// DOC_GUID is a string rather than a Guid, so any text is accepted and no format is
        /// checked here.
        /// </summary>
        public string DOC_GUID { get; set; } = null;

        public string DOC_FILEEXT { get; set; } = null;

        public string FREE_CODE { get; set; } = null;

        /// <summary>
        /// String is the same type as string, so DOC_DESCRIPTION maps like the other text columns.
        /// </summary>
        public String DOC_DESCRIPTION { get; set; } = null;

        public string ATTACHIND_CODE { get; set; } = null;

        public decimal? REC_DELETED { get; set; } = null;

        public string REC_CREATOR { get; set; } = null;

        public DateTime? REC_CREDATE { get; set; } = null;

        public string REC_REVISOR { get; set; } = null;

        public string REC_REVDBID { get; set; } = null;

        public DateTime? REC_REVDATE { get; set; } = null;

        public DateTime? REC_REPLDATE { get; set; } = null;

    }
}
