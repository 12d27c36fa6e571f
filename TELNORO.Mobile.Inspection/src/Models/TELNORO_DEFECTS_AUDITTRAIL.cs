/*
 * Declares one audit row for a defect status change; DEFECT_ITEM_ID is not the key, so a single
 * defect can collect many rows.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_DEFECTS_AUDITTRAIL : IBASSEntity
	{
		[PrimaryKey]
		public string AUDIT_TRAIL_ID { get; set; } = null;

		public string DEFECT_ITEM_ID { get; set; } = null;

		/// <summary>
		/// DEFECT_CHANGETYPE is decimal? even though TELNORO_DEFECTS stores its own numeric fields
		/// as int?.
		/// </summary>
		public decimal? DEFECT_CHANGETYPE { get; set; } = null;

		public string DEFECT_CHANGEBY { get; set; } = null;

		public string OLD_STATUS { get; set; } = null;

		public string NEW_STATUS { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
