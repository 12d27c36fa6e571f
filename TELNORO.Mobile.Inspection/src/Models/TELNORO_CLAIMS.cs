/*
 * Declares the sqlite-net table row for one claim: a string key, vessel and part references held
 * as plain strings, part details stored on the row, and the REC_ columns that every model shown
 * here carries.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_CLAIMS : IBASSEntity
	{
		/// <summary>
		/// The key is a string with no AutoIncrement, and like every property here it starts null,
		/// so nothing in the class supplies a value and the caller sets CLAIM_ITEM_ID before
		/// saving; TELNORO_CLAIMS_TEXT uses the same value as its own key.
		/// </summary>
		[PrimaryKey]
		public string CLAIM_ITEM_ID { get; set; } = null;

		public string VESSEL_ID { get; set; } = null;

		public string CLAIM_NO { get; set; } = null;

		public string PLACE { get; set; } = null;

		public string BUILDER_ADDRESS_ID { get; set; } = null;

		public string HULL_NO { get; set; } = null;

		/// <summary>
		/// CLAIM_PART_ID is a plain string; the CLAIM_PART_ fields below sit on the claim row
		/// itself, and nothing here keeps them in step with it.
		/// </summary>
		public string CLAIM_PART_ID { get; set; } = null;

		/// <summary>
		/// CLAIM_TYPE, FORMER_DAMAGE and RECURRENCE are decimal here but int in TELNORO_DEFECTS,
		/// so code that copies between the two records has to convert them.
		/// </summary>
		public decimal? CLAIM_TYPE { get; set; } = null;

		public string CLAIM_DEFECTS { get; set; } = null;

		public string CLAIM_STATUS { get; set; } = null;

		public DateTime? DATE_OCCUR { get; set; } = null;

		public decimal? FORMER_DAMAGE { get; set; } = null;

		/// <summary>
		/// TYPE_CODE holds the key of TELNORO_REG_CLAIMS_TYPE, matched by value only, because no
		/// attribute declares the link.
		/// </summary>
		public string TYPE_CODE { get; set; } = null;

		public decimal? RECURRENCE { get; set; } = null;

		public string CLAIM_PART_CODE { get; set; } = null;

		public string CLAIM_PART_DESCRIPTION { get; set; } = null;

		public string CLAIM_PART_MAKER { get; set; } = null;

		public string CLAIM_PART_MAKERSNO { get; set; } = null;

		public string CLAIM_PART_MODEL { get; set; } = null;

		public string CLAIM_PART_DRAWNO { get; set; } = null;

		public string CLAIM_PART_LOC_PATH { get; set; } = null;

		public string CLAIM_PART_SERIALNO { get; set; } = null;

		public DateTime? CLAIM_PART_MANUFDATE { get; set; } = null;

		public DateTime? CLAIM_PART_EXPDATE { get; set; } = null;

		public string RPT_MAIN_REC { get; set; } = null;

		public string PNI_CODE { get; set; } = null;

		public string POLICY_NUMBER { get; set; } = null;

		/// <summary>
		/// Material criticality is numeric while CLAIM_PART_COMP_CRITICALITY below is a string, so
		/// code that compares or sorts the two has to treat them differently.
		/// </summary>
		public decimal? CLAIM_PART_MTRL_CRITICALITY { get; set; } = null;

		public string CLAIM_PART_COMP_CRITICALITY { get; set; } = null;

		public DateTime? CLAIM_PART_INSTDATE { get; set; } = null;

		public decimal? CLAIM_PART_CNTVALUE { get; set; } = null;

		public string YARD_NO { get; set; } = null;

		public string EXTREF { get; set; } = null;

		public string OA_SEQ_KEY { get; set; } = null;

		public string OA_STATUS_ID { get; set; } = null;

		public string OA_APPROVAL_CODE { get; set; } = null;

		public string OA_REQUESTOR_LEVEL { get; set; } = null;

		public decimal? ON_HOLD { get; set; } = null;

		public string YARD_CLAIM_NO { get; set; } = null;

		public string PROJECT_ITEM_ID { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
