/*
 * Declares a lookup row of vessel type groups keyed by VESSELTYPE_GROUP_CODE with a description;
 * as with every string key here, the code starts null and the caller must set it.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_GRPREG_VESSELTYPE : IBASSEntity
	{
		[PrimaryKey]
		public string VESSELTYPE_GROUP_CODE { get; set; } = null;

		public string VESSELTYPE_GROUP_DESCRIPTION { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
