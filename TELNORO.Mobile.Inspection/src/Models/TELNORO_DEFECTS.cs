/*
 * Declares the sqlite-net table row for one defect, keyed by a DEFECT_ITEM_ID the caller assigns,
 * with its text and audit rows held in TELNORO_DEFECTS_TEXT and TELNORO_DEFECTS_AUDITTRAIL under
 * the same key value.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	/// <summary>
	/// Local record of one defect. It mirrors TELNORO_CLAIMS but adds due date, priority, section
	/// and job links, and uses int? where claims use decimal?.
	/// </summary>
	public class TELNORO_DEFECTS : IBASSEntity
	{
		[PrimaryKey]
		public string DEFECT_ITEM_ID { get; set; } = null;

		public string VESSEL_ID { get; set; } = null;

		public string DEFECT_NO { get; set; } = null;

		public string PLACE { get; set; } = null;

		public string BUILDER_ADDRESS_ID { get; set; } = null;

		public string HULL_NO { get; set; } = null;

		public string DEFECT_PART_ID { get; set; } = null;

		/// <summary>
		/// DEFECT_TYPE is a nullable int kept apart from the string TYPE_CODE below, and nothing
		/// here keeps the two consistent.
		/// </summary>
		public int? DEFECT_TYPE { get; set; } = null;

		public string DEFECT_DEFECTS { get; set; } = null;

		public string DEFECT_STATUS { get; set; } = null;

		public DateTime? DATE_OCCUR { get; set; } = null;

		public int? FORMER_DAMAGE { get; set; } = null;

		/// <summary>
		/// TYPE_CODE holds the key of TELNORO_REG_DEFECTS_TYPE, linked by matching value only.
		/// </summary>
		public string TYPE_CODE { get; set; } = null;

		public int? RECURRENCE { get; set; } = null;

		public string DEFECT_PART_CODE { get; set; } = null;

		public string DEFECT_PART_DESCRIPTION { get; set; } = null;

		public string DEFECT_PART_MAKER { get; set; } = null;

		public string DEFECT_PART_MAKERSNO { get; set; } = null;

		public string DEFECT_PART_MODEL { get; set; } = null;

		public string DEFECT_PART_DRAWNO { get; set; } = null;

		public string DEFECT_PART_LOC_PATH { get; set; } = null;

		public string DEFECT_PART_SERIALNO { get; set; } = null;

		public DateTime? DEFECT_PART_MANUFDATE { get; set; } = null;

		public DateTime? DEFECT_PART_EXPDATE { get; set; } = null;

		/// <summary>
		/// DUE_DATE is nullable and independent of DATE_OCCUR; nothing here checks that it falls
		/// after the occurrence date.
		/// </summary>
		public DateTime? DUE_DATE { get; set; } = null;

		/// <summary>
		/// PRIORITY_CODE matches the key of TELNORO_REG_DEFECTS_PRIORITY; nothing here enforces
		/// that link.
		/// </summary>
		public string PRIORITY_CODE { get; set; } = null;

		public string PROJECT_ITEM_ID { get; set; } = null;

		/// <summary>
		/// PROJECT_ITEM_ID, SECTION_ITEM_ID and JOB_ITEM_ID are plain strings with no declared
		/// link, so a reference to a row that does not exist goes undetected here.
		/// </summary>
		public string SECTION_ITEM_ID { get; set; } = null;

		public string RPT_MAIN_REC { get; set; } = null;

		public string JOB_ITEM_ID { get; set; } = null;

		public string YARD_NO { get; set; } = null;

		public string PNI_CODE { get; set; } = null;

		public string POLICY_NUMBER { get; set; } = null;

		public string EXTREF { get; set; } = null;

		public string OA_SEQ_KEY { get; set; } = null;

		public string OA_STATUS_ID { get; set; } = null;

		public string OA_APPROVAL_CODE { get; set; } = null;

		public string OA_REQUESTOR_LEVEL { get; set; } = null;

		/// <summary>
		/// ON_HOLD is int? while REC_DELETED below stays decimal? as in the other models, so these
		/// two numeric columns need different handling when read or set.
		/// </summary>
		public int? ON_HOLD { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
