/*
 * Declares a group placed in a checklist template: CHECKLISTTMPL_RECID names the template,
 * CHECKLISTGROUP_CODE names the register group, and SEQ_NUMBER places it among the template's
 * groups.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_REG_CHECKLIST_TMPL_GROUP : IBASSEntity
	{
		[PrimaryKey]
		public string CHECKLISTTMPL_GROUP_RECID { get; set; } = null;

		public string CHECKLISTTMPL_RECID { get; set; } = null;

		public string CHECKLISTGROUP_CODE { get; set; } = null;

		public decimal? SEQ_NUMBER { get; set; } = null;

		/// <summary>
		/// CHECKLISTGROUP_DESC is stored on this row, separate from
		/// TELNORO_REG_CHECKLIST_GROUP.DESCRIPTION.
		/// </summary>
		public string CHECKLISTGROUP_DESC { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
