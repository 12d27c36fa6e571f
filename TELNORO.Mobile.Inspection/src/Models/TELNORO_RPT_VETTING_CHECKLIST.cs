/*
 * Maps one answered checklist row for sqlite-net, keyed on REC_ID. It holds VETTCHECKLISTGRP_RECID
 * and CHECKLISTTMPL_ITEM_RECID as plain strings, with no foreign key declared.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_VETTING_CHECKLIST : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string   REC_ID                  { get; set; }
    public string   VETTCHECKLISTGRP_RECID  { get; set; }
    /// <summary>
    /// COMPLIANCE, NOT_APPLICABLE, NC, OBS, DEF and NOT_SEEN are separate nullable decimals, and no
    /// rule here ties them together. A null column stays null rather than reading as 0.
    /// </summary>
    public decimal? COMPLIANCE              { get; set; }
    public string   COMMENTS                { get; set; }
    public string   CHECKLISTTMPL_ITEM_RECID { get; set; }
    public decimal? NOT_APPLICABLE          { get; set; }
    public decimal? NC                      { get; set; }
    public decimal? OBS                     { get; set; }
    public decimal? DEF                     { get; set; }
    public string   VETTCHECKLISTLOG_LAST_REC { get; set; }
    public decimal? NOT_SEEN                { get; set; }
    public string   INSPCOND_CODE           { get; set; }
    public decimal? REC_DELETED             { get; set; }
    public string   REC_CREATOR             { get; set; }
    public DateTime? REC_CREDATE             { get; set; }
    public string   REC_REVISOR             { get; set; }
    public string   REC_REVDBID             { get; set; }
    public DateTime? REC_REVDATE             { get; set; }
    public DateTime? REC_REPLDATE            { get; set; }
  }
}
