/*
 * Declares a defect type lookup keyed by TYPE_CODE, the value held in TELNORO_DEFECTS.TYPE_CODE;
 * unlike TELNORO_REG_CLAIMS_TYPE, it has no PROTECTED column.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_REG_DEFECTS_TYPE : IBASSEntity
	{
		[PrimaryKey]
		public string TYPE_CODE { get; set; } = null;

		public string TYPE_DESCRIPTION { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
