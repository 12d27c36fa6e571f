/*
 * Declares one audit row for a claim status change; CLAIM_ITEM_ID is an ordinary column here
 * rather than the key, so any number of rows can point at the same claim.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_CLAIMS_AUDITTRAIL : IBASSEntity
	{
		[PrimaryKey]
		public string AUDIT_TRAIL_ID { get; set; } = null;

		public string CLAIM_ITEM_ID { get; set; } = null;

		public decimal? CLAIM_CHANGETYPE { get; set; } = null;

		public string CLAIM_CHANGEBY { get; set; } = null;

		/// <summary>
		/// OLD_STATUS and NEW_STATUS are strings, the same type as TELNORO_CLAIMS.CLAIM_STATUS.
		/// </summary>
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
