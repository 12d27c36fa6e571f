/*
 * Declares one checklist item row, tied by matching code values to a section and a group, and to a
 * parent item through PARENT_RECID.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_REG_CHECKLIST_ITEM : IBASSEntity
	{
		[PrimaryKey]
		public string CHECKLISTITEM_RECID { get; set; } = null;

		public string CHECKLISTITEM_CODE { get; set; } = null;

		/// <summary>
		/// Both CHECKLISTSECTION_CODE and CHECKLISTGROUP_CODE are stored here, and
		/// TELNORO_REG_CHECKLIST_SECTION also holds a group code, so nothing here stops an item's
		/// group from differing from its section's group.
		/// </summary>
		public string CHECKLISTSECTION_CODE { get; set; } = null;

		public string CHECKLISTGROUP_CODE { get; set; } = null;

		public string DESCRIPTION { get; set; } = null;

		/// <summary>
		/// PARENT_RECID is a string like CHECKLISTITEM_RECID, so it can hold another item's key.
		/// </summary>
		public string PARENT_RECID { get; set; } = null;

		public decimal? TREE_LEVEL { get; set; } = null;

		public decimal? SEQ_NUMBER { get; set; } = null;

		public string PRIORITY_STATUS { get; set; } = null;

		public string COMMENTS { get; set; } = null;

		public string SIRE_REF { get; set; } = null;

		public string OTHER_REF_1 { get; set; } = null;

		public string OTHER_REF_2 { get; set; } = null;

		public string OTHER_REF_3 { get; set; } = null;

		public string OTHER_REF_4 { get; set; } = null;

		public string CHECKLISTITEM_REF_CODE { get; set; } = null;

		public string SEVERITY_CODE { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
