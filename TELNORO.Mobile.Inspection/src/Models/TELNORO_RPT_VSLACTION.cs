/*
 * Maps an action row for sqlite-net, keyed on REC_ID. It holds the action text, who verified and
 * completed it, and start, end and completion dates.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_VSLACTION : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string   REC_ID                { get; set; }
    public string   RPT_REC               { get; set; }
    public string   ACTION_TAKEN          { get; set; }
    /// <summary>
    /// INVOLVE_CAR and INVOLVE_OBSERVATION are independent nullable decimals, so both, either or
    /// neither may be set.
    /// </summary>
    public decimal? INVOLVE_CAR           { get; set; }
    public decimal? INVOLVE_OBSERVATION   { get; set; }
    public string   RESOURCES             { get; set; }
    public string   VERIFIED_BY           { get; set; }
    public DateTime? START_DATE           { get; set; }
    public DateTime? END_DATE             { get; set; }
    /// <summary>
    /// COMPLETED, COMPLETED_BY and COMPLETED_DATE are stored separately, so nothing here keeps them
    /// in step when one of them changes.
    /// </summary>
    public decimal? COMPLETED             { get; set; }
    public string   COMPLETED_BY          { get; set; }
    public DateTime? COMPLETED_DATE       { get; set; }
    public decimal? REC_DELETED           { get; set; }
    public string   REC_CREATOR           { get; set; }
    public DateTime? REC_CREDATE          { get; set; }
    public string   REC_REVISOR           { get; set; }
    public string   REC_REVDBID           { get; set; }
    public DateTime? REC_REVDATE          { get; set; }
    public DateTime? REC_REPLDATE         { get; set; }
  }
}
