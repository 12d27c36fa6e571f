/*
 * Maps a checklist group row for sqlite-net, keyed on REC_ID and linked to RPT_REC and
 * CHECKLISTTMPL_RECID by string value only.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_VETTING_CHECKLISTGRP : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string   REC_ID                { get; set; }
    public string   RPT_REC               { get; set; }
    public string   CHECKLISTTMPL_RECID   { get; set; }
    /// <summary>
    /// SELFASS_CHECKLIST and VETTING_CHECKLIST are separate nullable decimals, and nothing in this
    /// class makes them exclusive.
    /// </summary>
    public decimal? SELFASS_CHECKLIST     { get; set; }
    public decimal? VETTING_CHECKLIST     { get; set; }
    public decimal? REC_DELETED           { get; set; }
    public string   REC_CREATOR           { get; set; }
    public DateTime? REC_CREDATE          { get; set; }
    public string   REC_REVISOR           { get; set; }
    public string   REC_REVDBID           { get; set; }
    public DateTime? REC_REVDATE          { get; set; }
    public DateTime? REC_REPLDATE         { get; set; }
  }
}
