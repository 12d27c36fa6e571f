/*
 * Declares a priority code with its description; because the code is the primary key, each code
 * appears at most once, so a defect's PRIORITY_CODE matches at most one row.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	/// <summary>
	/// Defect priority lookup keyed by PRIORITY_CODE, referred to from TELNORO_DEFECTS.
	/// </summary>
	public class TELNORO_REG_DEFECTS_PRIORITY : IBASSEntity
	{
		[PrimaryKey]
		public string PRIORITY_CODE { get; set; } = null;

		public string PRIORITY_DESCRIPTION { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
