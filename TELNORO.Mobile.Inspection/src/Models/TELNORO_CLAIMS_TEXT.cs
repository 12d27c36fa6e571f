/*
 * Holds a claim's free text in its own table keyed by CLAIM_ITEM_ID, the key of TELNORO_CLAIMS, so
 * each claim has at most one text row and reading it takes a separate lookup.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_CLAIMS_TEXT : IBASSEntity
	{
		[PrimaryKey]
		public string CLAIM_ITEM_ID { get; set; } = null;

		public string CLAIM_FREETEXT { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
