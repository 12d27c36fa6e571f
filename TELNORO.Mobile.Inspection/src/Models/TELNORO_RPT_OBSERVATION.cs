/*
 * Maps one observation row to a SQLite table through sqlite-net, with each public property as a
 * column of the same name. The class holds data only. Its dates and numbers are nullable, so an
 * empty column reads back as null. The seven REC_ columns repeat on every entity in this folder.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_OBSERVATION : TELNORO.Framework.Entity.IBASSEntity
  {
    /// <summary>
    /// A string key with no AutoIncrement, so REC_ID must be filled before insert. A plain insert
    /// of a repeated value fails on the primary key constraint.
    /// </summary>
    [PrimaryKey]
    public string   REC_ID                { get; set; }
    public string   RPT_REC               { get; set; }
    public decimal? SEQ_NUMBER            { get; set; }
    public string   OBS_NO                { get; set; }
    public decimal? AREA_REVIEW           { get; set; }
    public string   OBS_REF               { get; set; }
    public DateTime? OBS_ISSUED_TO        { get; set; }
    public DateTime? OBS_ACCEPT_DATE      { get; set; }
    public DateTime? COMPLETION_DUE_DATE  { get; set; }
    public string   STATUS_CODE           { get; set; }
    public string   FINISH_BY             { get; set; }
    public DateTime? FINISH_DATE          { get; set; }
    public string   CHECKLISTSECTION_CODE { get; set; }
    public string   CHECKLISTGROUP_CODE   { get; set; }
    public string   CHECKLISTITEM_RECID   { get; set; }
    public decimal? VSL_OFF_SPECIFIC      { get; set; }
    public string   RESOURCES             { get; set; }
    public decimal? ISACTION_REQUIRE      { get; set; }
    public string   ACTION_CODE           { get; set; }
    public decimal? REC_DELETED           { get; set; }
    public string   REC_CREATOR           { get; set; }
    public DateTime? REC_CREDATE          { get; set; }
    public string   REC_REVISOR           { get; set; }
    public string   REC_REVDBID           { get; set; }
    public DateTime? REC_REVDATE          { get; set; }
    public DateTime? REC_REPLDATE         { get; set; }
  }
}
