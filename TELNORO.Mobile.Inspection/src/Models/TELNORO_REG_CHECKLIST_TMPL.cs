/*
 * Declares the top row of a checklist template, keyed by CHECKLISTTMPL_RECID, which
 * TELNORO_REG_CHECKLIST_TMPL_GROUP rows store to attach groups.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_REG_CHECKLIST_TMPL : IBASSEntity
	{
		[PrimaryKey]
		public string CHECKLISTTMPL_RECID { get; set; } = null;

		public string DESCRIPTION { get; set; } = null;

		/// <summary>
		/// INACTIVE is a nullable decimal, so an unset value stays distinct from zero.
		/// </summary>
		public decimal? INACTIVE { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
