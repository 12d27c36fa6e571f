/*
 * Maps a report type row for sqlite-net, keyed on the decimal ITEM_CODE. It also carries five
 * ignored properties that live only in memory.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_SYS_SF_RPTTYPE : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public decimal  ITEM_CODE     { get; set; }
    public string   SENT_STATUS   { get; set; }
    public string   DESCRIPTION   { get; set; }
    public string   DESCRIPTION_ABBR   { get; set; }
    public decimal? REC_DELETED   { get; set; }
    public string   REC_CREATOR   { get; set; }
    public DateTime? REC_CREDATE   { get; set; }
    public string   REC_REVISOR   { get; set; }
    public string   REC_REVDBID   { get; set; }
    public DateTime? REC_REVDATE   { get; set; }
    public DateTime? REC_REPLDATE  { get; set; }

    // The change record that ReportEvent hands on for an action row: not columns of the table.
    [Ignore] public bool     IsNew          { get; set; }
    /// <summary>
    /// Because these are ignored, SQLite never writes or reads them. An object loaded from the
    /// table has them null, and IsNew false, until code sets them.
    /// </summary>
    [Ignore] public string   REC_ACTION     { get; set; }
    [Ignore] public string   PTYPE_REC      { get; set; }
    [Ignore] public string   RPTTYPE_CODE   { get; set; }
    [Ignore] public string   PTYPE_REC_SPEC { get; set; }
  }
}
