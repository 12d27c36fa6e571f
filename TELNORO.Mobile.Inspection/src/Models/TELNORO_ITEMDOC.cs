/*
 * Declares the link row between an item and a document, with DOC_ID holding the key of
 * TELNORO_DOCUMENT and further string columns describing the link.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
	public class TELNORO_ITEMDOC : IBASSEntity
	{
		[PrimaryKey]
		public string ITEM_ID { get; set; } = null;

		[PrimaryKey]
		public string DOC_ID { get; set; } = null;

		public string DISTGRP_ID { get; set; } = null;

		public string ITEM_ID_2 { get; set; } = null;

		public string CREW_ITEM_ID { get; set; } = null;

		/// <summary>
		/// This FREE_CODE is a column of its own, separate from TELNORO_DOCUMENT.FREE_CODE, and
		/// nothing keeps the two equal.
		/// </summary>
		public string FREE_CODE { get; set; } = null;

		public string CATEGORY_ID { get; set; } = null;

		public string INCL_IN_RPT { get; set; } = null;

		public decimal? REC_DELETED { get; set; } = null;

		public string REC_CREATOR { get; set; } = null;

		public DateTime? REC_CREDATE { get; set; } = null;

		public string REC_REVISOR { get; set; } = null;

		public string REC_REVDBID { get; set; } = null;

		public DateTime? REC_REVDATE { get; set; } = null;

		public DateTime? REC_REPLDATE { get; set; } = null;

	}
}
