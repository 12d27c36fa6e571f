/*
 * Declares one row of a numeric-keyed checklist register whose rows carry a parent reference, a
 * tree level, a sequence number and several nullable numeric settings.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_REG_CHECKLIST : IBASSEntity
	{
		/// <summary>
		/// REC_ID is a non-nullable decimal without AutoIncrement, so a new instance starts at 0,
		/// and two rows left at 0 would clash on the key.
		/// </summary>
		[PrimaryKey]
		public decimal REC_ID { get; set; }

		public string SYSCODE { get; set; } = null;

		public string DESCRIPTION { get; set; } = null;

		public string DESCRIPTION_ABBR { get; set; } = null;

		public string DESCRIPTION_FULL { get; set; } = null;

		public decimal? TREE_LEVEL { get; set; } = null;

		public decimal? SEQ_NO { get; set; } = null;

		/// <summary>
		/// PARENT_REC has the same numeric type as REC_ID, so it can hold another row's key;
		/// nothing here checks that such a row exists or that TREE_LEVEL agrees.
		/// </summary>
		public decimal? PARENT_REC { get; set; } = null;

		public decimal? FILTER { get; set; } = null;

		public decimal? DISABLE { get; set; } = null;

		public decimal? SET_DEFAULT { get; set; } = null;

		public decimal? ICON_CODE { get; set; } = null;

		public string SYSCODE_DESC { get; set; } = null;

		public decimal? DEFAULT_STRUCTURE { get; set; } = null;

		public decimal? SYSCODE_TYPE_INEXTERNAL { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
