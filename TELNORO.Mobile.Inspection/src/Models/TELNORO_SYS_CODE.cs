/*
 * Maps a system code row for sqlite-net, keyed on a decimal REC_ID. PARENT_REC, TREE_LEVEL and
 * SEQ_NO are nullable decimals stored exactly as given, and the class builds or checks nothing
 * from them. Its descriptions come in plain, abbreviated and full forms as separate strings.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_SYS_CODE : TELNORO.Framework.Entity.IBASSEntity
  {
    /// <summary>
    /// A decimal key without AutoIncrement, so the assigned value is the one stored and must be
    /// unique.
    /// </summary>
    [PrimaryKey]
    public decimal  REC_ID                        { get; set; }
    public string   SYSCODE                       { get; set; }
    public string   DESCRIPTION                   { get; set; }
    public string   DESCRIPTION_ABBR              { get; set; }
    public string   DESCRIPTION_FULL              { get; set; }
    public decimal? TREE_LEVEL                    { get; set; }
    public decimal? SEQ_NO                        { get; set; }
    public decimal? PARENT_REC                    { get; set; }
    public decimal? FILTER                        { get; set; }
    public decimal? DISABLE                       { get; set; }
    public decimal? SET_DEFAULT                   { get; set; }
    public decimal? ICON_CODE                     { get; set; }
    public string   SYSCODE_DESC                  { get; set; }
    public decimal? DEFAULT_STRUCTURE             { get; set; }
    public decimal? SYSCODE_TYPE_INEXTERNAL       { get; set; }
    public string   ADDRESS_ID                    { get; set; }
    /// <summary>
    /// INCL_NC, INCL_OBS and INCL_DEF are separate nullable decimals, each read independently of
    /// the others.
    /// </summary>
    public decimal? INCL_NC                       { get; set; }
    public decimal? INCL_OBS                      { get; set; }
    public decimal? INCL_DEF                      { get; set; }
    public decimal? OFFICE_USE                    { get; set; }
    /// <summary>
    /// There are two template link pairs, AUINSVET_ and SELF_. Each is a string record id with its
    /// own nullable lock number.
    /// </summary>
    public string   AUINSVET_CHECKLISTTMPL_RECID  { get; set; }
    public decimal? AUINSVET_IS_LOCKED            { get; set; }
    public string   SELF_CHECKLISTTMPL_RECID      { get; set; }
    public decimal? SELF_IS_LOCKED                { get; set; }
    public decimal? REC_DELETED                   { get; set; }
    public string   REC_CREATOR                   { get; set; }
    public DateTime? REC_CREDATE                   { get; set; }
    public string   REC_REVISOR                   { get; set; }
    public string   REC_REVDBID                   { get; set; }
    public DateTime? REC_REVDATE                   { get; set; }
    public DateTime? REC_REPLDATE                  { get; set; }
  }
}
