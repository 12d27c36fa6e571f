/*
 * Maps a status row for sqlite-net, keyed on the string STATUS_CODE, which has the same name and
 * type as the STATUS_CODE column on TELNORO_RPT_OBSERVATION.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_SYS_SF_STATUS : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string   STATUS_CODE        { get; set; }
    public string   DESCRIPTION        { get; set; }
    /// <summary>
    /// STATUS_GROUP is a nullable number and GROUP_DESCRIPTION is its own text column. They are
    /// stored apart, and nothing here derives one from the other.
    /// </summary>
    public decimal? STATUS_GROUP       { get; set; }
    public string   GROUP_DESCRIPTION  { get; set; }
    public decimal? REC_DELETED        { get; set; }
    public string   REC_CREATOR        { get; set; }
    public DateTime? REC_CREDATE        { get; set; }
    public string   REC_REVISOR        { get; set; }
    public string   REC_REVDBID        { get; set; }
    public DateTime? REC_REVDATE        { get; set; }
    public DateTime? REC_REPLDATE       { get; set; }
  }
}
