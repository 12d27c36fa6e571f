/*
 * Declares a section placed in a template group, linked upward by CHECKLISTTMPL_GROUP_RECID to
 * TELNORO_REG_CHECKLIST_TMPL_GROUP and referenced from TELNORO_REG_CHECKLIST_TMPL_ITEM rows that
 * store its CHECKLISTTMPL_SECT_RECID.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_REG_CHECKLIST_TMPL_SECT : IBASSEntity
    {
        [PrimaryKey]
        public string CHECKLISTTMPL_SECT_RECID { get; set; } = null;

        public string CHECKLISTTMPL_GROUP_RECID { get; set; } = null;

        public string CHECKLISTSECTION_CODE { get; set; } = null;

        public decimal? SEQ_NUMBER { get; set; } = null;

        /// <summary>
        /// CHECKLISTSECTION_DESC is held here apart from the register section's DESCRIPTION and can
        /// differ from it.
        /// </summary>
        public string CHECKLISTSECTION_DESC { get; set; } = null;

        public decimal? REC_DELETED { get; set; } = null;

        public string REC_CREATOR { get; set; } = null;

        public DateTime? REC_CREDATE { get; set; } = null;

        public string REC_REVISOR { get; set; } = null;

        public string REC_REVDBID { get; set; } = null;

        public DateTime? REC_REVDATE { get; set; } = null;

        public DateTime? REC_REPLDATE { get; set; } = null;

    }
}
