/*
 * Holds one inspection finding as a plain data class that the SQLite library maps to a table row.
 * Every column is nullable and starts as null, so a value that is never set stays empty rather
 * than taking a type default.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_FINDING : IBASSEntity
	{
		/// <summary>
		/// FINDING_ITEM_ID is the table's key, so each stored finding needs its own distinct value.
		/// </summary>
		[PrimaryKey]
		public string FINDING_ITEM_ID { get; set; } = null;

		public string VESSEL_ID { get; set; } = null;

		public string DESCRIPTION { get; set; } = null;

		public string RPT_CATEGORY_ID { get; set; } = null;

		public string CATEGORY_ID { get; set; } = null;

		public string TITLE { get; set; } = null;

		public string PLACE { get; set; } = null;

		public string REFERENCE { get; set; } = null;

		public DateTime? DUE_DATE { get; set; } = null;

		public string TYPE_CODE { get; set; } = null;

		public string ORG_UNIT_ID { get; set; } = null;

		public string LEAD_AUDITOR_ID { get; set; } = null;

		public string SHIPYARD_REP { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
