/*
 * Declares a checklist section keyed by CHECKLISTSECTION_CODE and placed in a group through
 * CHECKLISTGROUP_CODE, which holds the key of TELNORO_REG_CHECKLIST_GROUP by value only.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_REG_CHECKLIST_SECTION : IBASSEntity
	{
		[PrimaryKey]
		public string CHECKLISTSECTION_CODE { get; set; } = null;

		public string CHECKLISTGROUP_CODE { get; set; } = null;

		public string DESCRIPTION { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
