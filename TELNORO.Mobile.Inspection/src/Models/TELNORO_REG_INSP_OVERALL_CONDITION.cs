/*
 * Declares a lookup of overall condition codes keyed by INSPCOND_CODE, with a description and a
 * separate comments column, both free strings.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_REG_INSP_OVERALL_CONDITION : IBASSEntity
	{
		[PrimaryKey]
		public string INSPCOND_CODE { get; set; } = null;

		public string INSPCOND_DESCRIPTION { get; set; } = null;

		/// <summary>
		/// INSPCOND_COMMENTS is nullable and independent of INSPCOND_DESCRIPTION.
		/// </summary>
		public string INSPCOND_COMMENTS { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
