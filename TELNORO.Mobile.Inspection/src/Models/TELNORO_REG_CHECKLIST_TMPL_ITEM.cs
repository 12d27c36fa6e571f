/*
 * Declares an item placed in a template section, pointing at its TELNORO_REG_CHECKLIST_TMPL_SECT
 * row through CHECKLISTTMPL_SECT_RECID and at the register item through CHECKLISTITEM_RECID.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_REG_CHECKLIST_TMPL_ITEM : IBASSEntity
	{
		[PrimaryKey]
		public string CHECKLISTTMPL_ITEM_RECID { get; set; } = null;

		public string CHECKLISTTMPL_SECT_RECID { get; set; } = null;

		public string CHECKLISTITEM_RECID { get; set; } = null;

		public decimal? SEQ_NUMBER { get; set; } = null;

		/// <summary>
		/// The description, priority, severity, code and reference code repeat fields of
		/// TELNORO_REG_CHECKLIST_ITEM but live on this row, so they can differ from the register
		/// item.
		/// </summary>
		public string CHECKLISTITEM_DESC { get; set; } = null;

		public string PRIORITY_STATUS { get; set; } = null;

		public string SEVERITY_CODE { get; set; } = null;

		public string CHECKLISTITEM_CODE { get; set; } = null;

		public string CHECKLISTITEM_REF_CODE { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
