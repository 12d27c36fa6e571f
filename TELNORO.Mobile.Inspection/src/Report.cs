/*
 * Static data access for a vessel's audit and inspection reports, using the query, execute and
 * transaction helpers of Database. Lookup queries feed pickers: audit and inspection type codes,
 * checklist templates, inspectors, ports and responsible users. GetReportInfoAsync builds the
 * report list with per-report item counts, and GetReportAsync loads one report for editing.
 * ExecuteReportAsync saves the edited detail in one transaction, inserting or updating the main,
 * audit-inspect and checklist-group rows, logging through InsertReportHistory and writing saved
 * values back into the list entry. DeleteReportAsync flags a report and its dependent rows as
 * deleted instead of removing them, and most methods read the vessel, user and database id held in
 * AppSetting, so those must be set first.
 */
using TELNORO.Common.Encryption;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Service;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;
using Replicator.Resource.DbClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TELNORO.Mobile.Inspection
{
    /// <summary>
    /// Holds only static members. The two constants are the category ids that the report queries
    /// produce for abbreviation 'AU' and for any other abbreviation, and ExecuteReportAsync
    /// compares against ReportAUId to choose ITEM_CODE 28 over 25.
    /// </summary>
    public class Report: Database
    {
        // Audit
        public const string ReportAUId = "3200";

        // Inspection
        public const string ReportIAId = "3250";

        #region static method

        #region GetReportTitle

        /// <summary>
        /// Builds a display title from two optional text parts and an optional date. The texts are
        /// joined with " @ ", the date is appended as " on " plus dd/MM/yyyy, and a missing part
        /// drops out together with its separator. For example, ("Audit", "Port", a date) gives
        /// "Audit @ Port on dd/MM/yyyy", (null, "Port", null) gives "Port", and three missing parts
        /// give null. The "/" in the format is the .NET date-separator placeholder, so the current
        /// culture's separator is printed.
        /// </summary>
        public static string GetReportTitle(string text, string text_2, DateTime? datetime)
        {
            // Blank or whitespace-only parts count as missing, so the branches below only need to
            // test for null.
            text = text.IsNullOrWhiteSpace() ? null : text;
            text_2 = text_2.IsNullOrWhiteSpace() ? null : text_2;

            // null

            if (text == null && text_2 == null && datetime == null)
            {
                return null;
            }

            // datetime

            if (text == null && text_2 == null && datetime != null)
            {
                // The date alone gives a title with no leading text, such as "on dd/MM/yyyy".
                return "on " + datetime?.ToString("dd/MM/yyyy");
            }

            // text & text_2

            if (text != null && text_2 != null && datetime == null)
            {
                return text + " @ " + text_2;
            }

            if (text != null && text_2 != null && datetime != null)
            {
                // Both texts and a date give the full form.
                return text + " @ " + text_2 + " on " + datetime?.ToString("dd/MM/yyyy");
            }

            // text | text_2

            if ((text != null || text_2 != null) && datetime == null)
            {
                // Exactly one text and no date: the coalesce picks whichever text is set.
                return text ?? text_2;
            }

            // The only case left is exactly one text plus a date, for example (null, "Port", date)
            // gives "Port on dd/MM/yyyy".
            return (text ?? text_2) + " on " + datetime?.ToString("dd/MM/yyyy");
        }

        #endregion

        #region GetReportOverdue

        /// <summary>
        /// Returns the overdue period in days for a report category, read from system
        /// configuration. The category id is first mapped to a configuration key. An id that
        /// matches none of the six constants is used as the key unchanged.
        /// </summary>
        public static int GetReportOverdue(string cat_id)
        {
            if (cat_id == ReportAUId)
            {
                cat_id = "SAFIR0030";
            }
            else if (cat_id == ReportIAId)
            {
                cat_id = "SAFIR0031";
            }
            else if (cat_id == ReportEvent.ReportAIId)
            {
                cat_id = "SAFIR0002";
            }
            else if (cat_id == ReportEvent.ReportNAId)
            {
                cat_id = "SAFIR0002C";
            }
            else if (cat_id == ReportEvent.ReportNCId)
            {
                cat_id = "SAFIR0029";
            }
            else if (cat_id == ReportEvent.ReportSFIId)
            {
                cat_id = "SAFIR0002E";
            }

            // Reads the first live configuration row for the key under module SFPARA.
            var c = TELNOROFirstOrDefault<TELNORO_CONFIG_SYSTEM>("SELECT PRIMARY_VALUE FROM TELNORO_CONFIG_SYSTEM WHERE REC_DELETED = 0 AND MODULE_CODE = @P0 AND SEQ_KEY = @P1 LIMIT 1", "SFPARA", cat_id);

            // A missing row or a non-integer PRIMARY_VALUE falls back to 30 days. For example,
            // "14" yields 14, while null, "" or "14.5" yield 30.
            if (c == null || !int.TryParse(c.PRIMARY_VALUE, out var day))
            {
                return 30;
            }

            return day;
        }

        #endregion

        #region [query] GET REPORT TYPE

        #region GetInternalAuditTypeAsync

        /// <summary>
        /// Internal audit types are the live, enabled codes under the E2. prefix that are flagged
        /// internal (SYSCODE_TYPE_INEXTERNAL = 1), leaving out code E2.9 and record ids 0 and 1.
        /// Ordering by TREE_LEVEL and then SEQ_NO lists each level of the code tree in full before
        /// the next.
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetInternalAuditTypeAsync()
        {
            return TELNOROQueryAsync<TELNORO_SYS_CODE>(@"SELECT REC_ID, DESCRIPTION, PARENT_REC, AUINSVET_CHECKLISTTMPL_RECID
				FROM TELNORO_SYS_CODE
				WHERE REC_DELETED = 0 AND DISABLE = 0 AND REC_ID <> 1 AND REC_ID <> 0 AND SYSCODE_TYPE_INEXTERNAL = 1 AND SYSCODE <> 'E2.9' AND
				(SYSCODE = 'E2.' OR SYSCODE LIKE 'E2.%')
				ORDER BY TREE_LEVEL, SEQ_NO");
        }

        #endregion

        #region GetExternalAuditTypeAsync

        /// <summary>
        /// Same query as GetInternalAuditTypeAsync, but for codes flagged external
        /// (SYSCODE_TYPE_INEXTERNAL = 2).
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetExternalAuditTypeAsync()
        {
            return TELNOROQueryAsync<TELNORO_SYS_CODE>(@"SELECT REC_ID, DESCRIPTION, PARENT_REC, AUINSVET_CHECKLISTTMPL_RECID
				FROM TELNORO_SYS_CODE
				WHERE REC_DELETED = 0 AND DISABLE = 0 AND REC_ID <> 1 AND REC_ID <> 0 AND SYSCODE_TYPE_INEXTERNAL = 2 AND SYSCODE <> 'E2.9' AND
				(SYSCODE = 'E2.' OR SYSCODE LIKE 'E2.%')
				ORDER BY TREE_LEVEL, SEQ_NO");
        }

        #endregion

        #region GetInternalInspectionTypeAsync

        /// <summary>
        /// Inspection counterpart of the audit type queries: internal (flag 1) codes under the E1.
        /// prefix, leaving out E1.17 and record ids 0 and 1, in the same tree order.
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetInternalInspectionTypeAsync()
        {
            return TELNOROQueryAsync<TELNORO_SYS_CODE>(@"SELECT REC_ID, DESCRIPTION, PARENT_REC, AUINSVET_CHECKLISTTMPL_RECID
				FROM TELNORO_SYS_CODE
				WHERE REC_DELETED = 0 AND DISABLE = 0 AND REC_ID <> 1 AND REC_ID <> 0 AND SYSCODE_TYPE_INEXTERNAL = 1 AND SYSCODE <> 'E1.17' AND
				(SYSCODE = 'E1.' OR SYSCODE LIKE 'E1.%')
				ORDER BY TREE_LEVEL, SEQ_NO");
        }

        #endregion

        #region GetExternalInspectionTypeAsync

        /// <summary>
        /// External (flag 2) inspection types, otherwise the same as
        /// GetInternalInspectionTypeAsync.
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetExternalInspectionTypeAsync()
        {
            return TELNOROQueryAsync<TELNORO_SYS_CODE>(@"SELECT REC_ID, DESCRIPTION, PARENT_REC, AUINSVET_CHECKLISTTMPL_RECID
				FROM TELNORO_SYS_CODE
				WHERE REC_DELETED = 0 AND DISABLE = 0 AND REC_ID <> 1 AND REC_ID <> 0 AND SYSCODE_TYPE_INEXTERNAL = 2 AND SYSCODE <> 'E1.17' AND
				(SYSCODE = 'E1.' OR SYSCODE LIKE 'E1.%')
				ORDER BY TREE_LEVEL, SEQ_NO");
        }

        #endregion

        #region GetChecklistTemplateAsync

        /// <summary>
        /// Returns live checklist templates whose INACTIVE flag is null or 0, so a null flag counts
        /// as active.
        /// </summary>
        public static Task<List<TELNORO_REG_CHECKLIST_TMPL>> GetChecklistTemplateAsync()
        {
            return TELNOROQueryAsync<TELNORO_REG_CHECKLIST_TMPL>("SELECT CHECKLISTTMPL_RECID, DESCRIPTION FROM TELNORO_REG_CHECKLIST_TMPL WHERE REC_DELETED = 0 AND (INACTIVE IS NULL OR INACTIVE = 0)");
        }

        #endregion

        #region GetInspectorAsync


        /// <summary>
        /// Returns all live inspectors. OTHER_NAME joins first and last name with a space, and
        /// IFNULL turns a missing part into an empty string. A missing first name therefore leaves
        /// a leading space, and two missing parts give a single space.
        /// </summary>
        public static Task<List<TELNORO_REG_INSPECTOR>> GetInspectorAsync()
        {
            return TELNOROQueryAsync<TELNORO_REG_INSPECTOR>("SELECT INSPECTOR_ID, (IFNULL(FIRST_NAME, '') || ' ' || IFNULL(LAST_NAME, '')) AS OTHER_NAME, INTERNAL_INSPECTION, EXTERNAL_INSPECTION FROM TELNORO_REG_INSPECTOR WHERE REC_DELETED = 0");
        }


        #endregion

        #region [query] GET INSPECTOR


        #region GetInternalInspectorAsync


        /// <summary>
        /// Same columns as GetInspectorAsync, limited to inspectors flagged for internal
        /// inspection.
        /// </summary>
        public static Task<List<TELNORO_REG_INSPECTOR>> GetInternalInspectorAsync()
        {
            return TELNOROQueryAsync<TELNORO_REG_INSPECTOR>("SELECT INSPECTOR_ID, (IFNULL(FIRST_NAME, '') || ' ' || IFNULL(LAST_NAME, '')) AS OTHER_NAME, INTERNAL_INSPECTION, EXTERNAL_INSPECTION FROM TELNORO_REG_INSPECTOR WHERE REC_DELETED = 0 AND INTERNAL_INSPECTION = 1");
        }


        #endregion

        #region GetExternalInspectorAsync


        /// <summary>
        /// Same columns as GetInspectorAsync, limited to inspectors flagged for external
        /// inspection.
        /// </summary>
        public static Task<List<TELNORO_REG_INSPECTOR>> GetExternalInspectorAsync()
        {
            return TELNOROQueryAsync<TELNORO_REG_INSPECTOR>("SELECT INSPECTOR_ID, (IFNULL(FIRST_NAME, '') || ' ' || IFNULL(LAST_NAME, '')) AS OTHER_NAME, INTERNAL_INSPECTION, EXTERNAL_INSPECTION FROM TELNORO_REG_INSPECTOR WHERE REC_DELETED = 0 AND EXTERNAL_INSPECTION = 1");
        }


        #endregion


        #endregion


        #region [query] GET PORT


        #region GetPortAsync


        /// <summary>
        /// Returns live ports as code and description pairs, with no vessel filter.
        /// </summary>
        public static Task<List<TELNORO_REG_PORT>> GetPortAsync()
        {
            return TELNOROQueryAsync<TELNORO_REG_PORT>("SELECT PORT_CODE, PORT_DESCRIPTION FROM TELNORO_REG_PORT WHERE REC_DELETED = 0");
        }


        #endregion


        #endregion


        #region [query] GET RESPONSIBLE


        #region GetResponsibleAsync


        /// <summary>
        /// Lists the users who may be set as responsible on the current vessel. Derived table A
        /// unites two sources: users holding access right 'Y' on element SAFIR_2RESPON for product
        /// BN directly through a user grant, and users holding it through a role. Because element
        /// and right are fixed in both halves, UNION leaves one row per user. The outer comma joins
        /// keep live users in that set who are listed against the AppSetting vessel, ordered by
        /// name.
        /// </summary>
        public static Task<List<TELNORO_SEC_USER>> GetResponsibleAsync()
        {
            return TELNOROQueryAsync<TELNORO_SEC_USER>(@"SELECT SU.USERID, SU.NAME
                FROM TELNORO_SEC_USER SU, TELNORO_VUSER_VESSELLIST VS,
                (SELECT UEA.USERID, UEA.ELEMENTID, UEA.ACCESSRIGHTID
                FROM TELNORO_SEC_USER_GRANT UEA
                INNER JOIN TELNORO_SEC_USER_PRODUCT UP ON UEA.USERID = UP.USERID
                WHERE (UEA.REC_DELETED = 0) AND (UP.PRODUCT_CODE = 'BN') AND (UEA.ELEMENTID = 'SAFIR_2RESPON') AND (UEA.ACCESSRIGHTID = 'Y')
                UNION
                SELECT UR.USERID, REA.ELEMENTID, REA.ACCESSRIGHTID
                FROM TELNORO_SEC_USER_ROLE UR
                INNER JOIN TELNORO_SEC_ROLE_GRANT REA ON UR.ROLEID = REA.ROLEID
                INNER JOIN TELNORO_SEC_ROLE_PRODUCT RP ON REA.ROLEID = RP.ROLEID
                WHERE (REA.REC_DELETED = 0) AND (UR.REC_DELETED = 0) AND (RP.PRODUCT_CODE = 'BN') AND (REA.ELEMENTID = 'SAFIR_2RESPON') AND REA.ACCESSRIGHTID = 'Y') A
                WHERE (VS.VESSEL_ID = @P0) AND (SU.USERID = VS.USERID) AND (SU.REC_DELETED = 0) AND (SU.USERID = A.USERID)
                ORDER BY SU.NAME", AppSetting.VESSEL.VESSEL_ID);
        }


        #endregion


        #endregion

        #endregion

        #region [query] GET REPORT TYPE

        #region GetReportTypeAsync

        /// <summary>
        /// Returns the report type row (item code, sent status, descriptions) for the live report
        /// whose REC_ID is id, found through their shared ITEM_CODE. Only the first match is taken.
        /// </summary>
        public static Task<TELNORO_SYS_SF_RPTTYPE> GetReportTypeAsync(string id)
        {
            var q = @"SELECT A.ITEM_CODE, A.SENT_STATUS, A.DESCRIPTION, A.DESCRIPTION_ABBR
				FROM TELNORO_SYS_SF_RPTTYPE AS A
				INNER JOIN TELNORO_RPT_MAIN AS B ON A.ITEM_CODE = B.ITEM_CODE
				WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.REC_ID = @P0";

            return TELNOROFirstOrDefaultAsync<TELNORO_SYS_SF_RPTTYPE>(q, id);
        }

        #endregion

        #endregion

        #region InsertReportHistory

        /// <summary>
        /// Appends one history row for report id and returns the helper's affected-row count. The
        /// sequence number is the count of the report's live history rows before the insert, so
        /// numbering starts at 0: with two earlier rows, the new one gets SEQ_NUMBER 2. The same
        /// datetime stamps the creation, revision and replication fields.
        /// </summary>
        public static int InsertReportHistory(string id, string activity, DateTime datetime)
        {
            // The indexed COUNT value is unboxed straight to decimal, so the query helper must
            // return it as a boxed decimal. Any other boxed numeric type throws
            // InvalidCastException.
            var c = (decimal) TELNOROFirstOrDefault(@"SELECT COUNT(*) AS COUNT FROM TELNORO_RPT_DONEBY_INFO WHERE REC_DELETED = 0 AND RPT_REC = @P0", id)["COUNT"];

            // Database.NewId supplies the new row's key. The current AppSetting user is recorded
            // as both creator and revisor.
            var model = new TELNORO_RPT_DONEBY_INFO
            {
                REC_ID = Database.NewId(),
                RPT_REC = id,
                SEQ_NUMBER = c,
                ACTIVITY = activity,

                // edit when commit

                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,

                // meta

                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };

            return TELNOROExecute(ScriptPrepare(model).ToInsertCommand());
        }

        #endregion

        #region InsertReportHistoryAsync

        /// <summary>
        /// Runs the synchronous InsertReportHistory on the thread pool, so the caller's thread is
        /// not held by the count query and the insert.
        /// </summary>
        public static Task<int> InsertReportHistoryAsync(string id, string activity, DateTime datetime)
        {
			return Task.Run(() =>
			{
                return InsertReportHistory(id, activity, datetime);
            });
        }

        #endregion

        #region GetReportInfoAsync

        /// <summary>
        /// Lists the current vessel's open audit and inspection reports, newest first, with their
        /// item counts. The first query keeps unlinked reports with status 1, 4, 10, 16, 22 or 23
        /// that are visible to the current user. It maps 'AU' to '3200' and other abbreviations to
        /// '3250', and resets the start date to 12:00 of its day. It joins the vetting checklist
        /// group when INVOLVE_INTERNAL is -1 and the self-assessment group otherwise. GROUP BY
        /// leaves one row per report.
        /// </summary>
        public static async Task<List<REPORT_INFO>> GetReportInfoAsync()
        {
            // select info

            var result = await TELNOROQueryAsync<REPORT_INFO>(@"SELECT (CASE WHEN A.DESCRIPTION_ABBR = 'AU' THEN '3200' ELSE '3250' END) AS CATEGORY_ID,
				B.REC_ID AS RPT_REC, B.DESCRIPTION AS TITLE, B.REC_CREDATE,
				STRFTIME('%Y-%m-%d 12:00:00', C.AUDITINSPECT_DATE_FROM) AS INSPECT_DATE_FROM, C.AUIS_PORT, C.AUIS_INSPECTOR,
				D.REC_ID AS VETTCHECKLISTGRP_RECID,
				E.DESCRIPTION AS INSPECT_DESCRIPTION, IFNULL(E.INCL_NC, 0) AS INCL_NC, IFNULL(E.INCL_OBS, 0) AS INCL_OBS, IFNULL(E.INCL_DEF, 0) AS INCL_DEF,
				F.PORT_DESCRIPTION,
				(IFNULL(G.FIRST_NAME, '') || ' ' || IFNULL(G.LAST_NAME, '')) AS AUDITOR_NAME,
				H.DESCRIPTION AS TMPL_DESCRIPTION	
				FROM TELNORO_SYS_SF_RPTTYPE A, TELNORO_VUSER_VESSELLIST VSL
				INNER JOIN TELNORO_RPT_MAIN B ON A.ITEM_CODE = B.ITEM_CODE				
				INNER JOIN TELNORO_RPT_AUDIT_INSPECT C ON B.REC_ID = C.RPT_REC
				INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP D ON B.REC_ID = D.RPT_REC AND D.SELFASS_CHECKLIST = (CASE WHEN B.INVOLVE_INTERNAL = -1 THEN 0 ELSE 1 END) AND D.VETTING_CHECKLIST = (CASE WHEN B.INVOLVE_INTERNAL = -1 THEN 1 ELSE 0 END)				
				INNER JOIN TELNORO_SYS_CODE E ON C.AUDITINSPECT_CODE = E.REC_ID
				LEFT JOIN TELNORO_REG_PORT F ON F.REC_DELETED = 0 AND C.AUIS_PORT = F.PORT_CODE
				LEFT JOIN TELNORO_REG_INSPECTOR G ON G.REC_DELETED = 0 AND C.AUIS_INSPECTOR = G.INSPECTOR_ID
				LEFT JOIN TELNORO_REG_CHECKLIST_TMPL H ON H.REC_DELETED = 0 AND D.CHECKLISTTMPL_RECID = H.CHECKLISTTMPL_RECID
				WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND D.REC_DELETED = 0 AND E.REC_DELETED = 0 AND			
				A.DESCRIPTION_ABBR IN ('AU', 'IA') AND
				B.RPT_LINKREC IS NULL AND B.STATUS_CODE IN ('1', '4', '10', '16', '22', '23') AND
				E.SYSCODE_TYPE_INEXTERNAL IN (1, 2) AND  B.VESSEL_ID = VSL.VESSEL_ID AND B.VESSEL_ID = @P0 AND VSL.USERID = @P1
				GROUP BY B.REC_ID
				ORDER BY B.REC_CREDATE DESC", AppSetting.VESSEL.VESSEL_ID, AppSetting.USER.USERID);

            // With no reports, the item query is skipped and the empty list is returned, so the IN
            // lists below are never built from zero ids.
            if (result.Count == 0)
            {
                return result;
            }

            // item

            var rpt_rec = DbItemIdCombine(result.Select(x => x.RPT_REC));
            // DbItemIdCombine turns each id sequence into the text spliced directly into the IN
            // clauses below: report ids for the finding branches and checklist-group ids for the
            // item branch.
            var vettchecklistlgrp_recid = DbItemIdCombine(result.Select(x => x.VETTCHECKLISTGRP_RECID));

            // Every branch puts the report id in column REC_ID. The first branch emits one row per
            // template item of each listed group, with answer flags from the saved checklist row
            // or 0 when none exists. The other branches emit one row per live nonconformity,
            // observation or deficiency, with NC, OBS or DEF set to -1. UNION ALL keeps repeated
            // rows so each item and finding is counted, and grouping by REC_ID gives one batch per
            // report.
            foreach (var item in (await TELNOROQueryAsync<CHECKLIST_ITEM>(@"SELECT E.RPT_REC AS REC_ID, IFNULL(F.COMPLIANCE, 0) AS COMPLIANCE, IFNULL(F.NOT_APPLICABLE, 0) AS NOT_APPLICABLE, IFNULL(F.NC, 0) AS NC, IFNULL(F.OBS, 0) AS OBS, IFNULL(F.DEF, 0) AS DEF, IFNULL(F.NOT_SEEN, 0) AS NOT_SEEN
				FROM TELNORO_REG_CHECKLIST_TMPL_ITEM A
				INNER JOIN TELNORO_REG_CHECKLIST_ITEM B ON A.CHECKLISTITEM_RECID = B.CHECKLISTITEM_RECID
				INNER JOIN TELNORO_REG_CHECKLIST_TMPL_SECT C ON A.CHECKLISTTMPL_SECT_RECID = C.CHECKLISTTMPL_SECT_RECID
				INNER JOIN TELNORO_REG_CHECKLIST_TMPL_GROUP D ON C.CHECKLISTTMPL_GROUP_RECID = D.CHECKLISTTMPL_GROUP_RECID
				INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP E ON D.CHECKLISTTMPL_RECID = E.CHECKLISTTMPL_RECID
				LEFT JOIN TELNORO_RPT_VETTING_CHECKLIST F ON F.VETTCHECKLISTGRP_RECID = E.REC_ID AND F.CHECKLISTTMPL_ITEM_RECID = A.CHECKLISTTMPL_ITEM_RECID AND F.REC_DELETED = 0
				WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND D.REC_DELETED = 0 AND E.REC_DELETED = 0 AND E.REC_ID IN (" + vettchecklistlgrp_recid + @")

				UNION ALL
				SELECT RPT_REC AS REC_ID, 0 AS COMPLIANCE, 0 AS NOT_APPLICABLE, -1 AS NC, 0 AS OBS, 0 AS DEF, 0 AS NOT_SEEN
				FROM TELNORO_RPT_CARNC
				WHERE REC_DELETED = 0 AND RPT_REC IN (" + rpt_rec + @")
					
				UNION ALL
				SELECT RPT_REC AS REC_ID, 0 AS COMPLIANCE, 0 AS NOT_APPLICABLE, 0 AS NC, -1 AS OBS, 0 AS DEF, 0 AS NOT_SEEN
				FROM TELNORO_RPT_OBSERVATION
				WHERE REC_DELETED = 0 AND RPT_REC IN (" + rpt_rec + @")
					
				UNION ALL
				SELECT RPT_REC AS REC_ID, 0 AS COMPLIANCE, 0 AS NOT_APPLICABLE, 0 AS NC, 0 AS OBS, -1 AS DEF, 0 AS NOT_SEEN
				FROM TELNORO_RPT_DEFICIENCY
				WHERE REC_DELETED = 0 AND RPT_REC IN (" + rpt_rec + ")")).GroupBy(x => x.REC_ID))
            {
                // Each row's INPUT_CATEGORY_INDEX is filled through GetCategoryIndex before
                // SetItemCount reads the batch.
                item.ForEach(x =>
                {
                    x.INPUT_CATEGORY_INDEX = x.GetCategoryIndex();
                });

                // First cannot miss here. Each group key is the RPT_REC of a checklist group or
                // finding that was selected through ids taken from result, so it matches an entry
                // there.
                result.First(v => v.RPT_REC == item.Key).SetItemCount(item);
            }

            return result;
        }

        #endregion

        #region GetReportAsync

        /// <summary>
        /// Loads one report of the current vessel for editing. It returns null when no live AU or
        /// IA report with that id exists there. INVOLVE_INTERNAL comes back as NULL when both
        /// involvement flags are 0 or both are NULL; otherwise the stored internal value is kept.
        /// The template id is read from the checklist group chosen by the same INVOLVE_INTERNAL
        /// rule as in GetReportInfoAsync.
        /// </summary>
        public static async Task<REPORT_AU_IA_DETAIL> GetReportAsync(string id)
        {
            var item = await TELNOROFirstOrDefaultAsync<REPORT_AU_IA_DETAIL>(@"SELECT (CASE WHEN A.DESCRIPTION_ABBR = 'AU' THEN '3200' ELSE '3250' END) AS CATEGORY_ID,
				B.REC_ID AS RPT_REC, B.RESPONSIBLE,
				(CASE WHEN (B.INVOLVE_INTERNAL = 0 AND B.INVOLVE_EXTERNAL = 0) OR (B.INVOLVE_INTERNAL IS NULL AND B.INVOLVE_EXTERNAL IS NULL) THEN NULL ELSE B.INVOLVE_INTERNAL END) AS INVOLVE_INTERNAL,
				B.DESCRIPTION AS TITLE,
				C.DESCRIPTION, C.AUDITINSPECT_CODE, C.AUDITINSPECT_DATE_FROM, C.AUDITINSPECT_DATE_TO, C.AUIS_PORT, C.AUIS_INSPECTOR,
				D.CHECKLISTTMPL_RECID
				FROM TELNORO_SYS_SF_RPTTYPE AS A
				INNER JOIN TELNORO_RPT_MAIN AS B ON A.ITEM_CODE = B.ITEM_CODE
				INNER JOIN TELNORO_RPT_AUDIT_INSPECT AS C ON B.REC_ID = C.RPT_REC
				INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP D ON B.REC_ID = D.RPT_REC AND D.SELFASS_CHECKLIST = (CASE WHEN B.INVOLVE_INTERNAL = -1 THEN 0 ELSE 1 END) AND D.VETTING_CHECKLIST = (CASE WHEN B.INVOLVE_INTERNAL = -1 THEN 1 ELSE 0 END)
				WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND D.REC_DELETED = 0 AND
				A.DESCRIPTION_ABBR IN ('AU', 'IA') AND B.REC_ID = @P0 AND B.VESSEL_ID = @P1
				GROUP BY B.REC_ID", id, AppSetting.VESSEL.VESSEL_ID);

            // Revert is called only on a found row. A missing report is returned as null.
            item?.Revert();

            return item;
        }

        #endregion

        #region ExecuteReportAsync

        /// <summary>
        /// Saves an edited report and refreshes its list entry, returning the summed affected-row
        /// count. It returns 0 without touching the database when HasChanges reports no edits. A
        /// null RPT_REC creates a new report with status "1" and ITEM_CODE 28 for audits
        /// (ReportAUId) or 25 otherwise; a set RPT_REC updates the stored rows. The three row
        /// models are built on the calling thread, and all reads and writes then run inside one
        /// transaction on the thread pool.
        /// </summary>
        public static Task<int> ExecuteReportAsync(REPORT_INFO info, REPORT_AU_IA_DETAIL report, DateTime datetime)
        {
            // INVOLVE_EXTERNAL follows the internal choice: it is -1 when INPUT_INVOLVE_INTERNAL
            // is 0 and 0 otherwise, so internal -1 gives external 0. The checklist group flags
            // below follow the same choice: -1 selects a vetting group, and any other value
            // selects a self-assessment group.
            const int DEFAULT_INVOLVE_EXTERNAL = -1;

            if (!report.HasChanges())
            {
                return Task.FromResult(0);
            }

            // id stays null for a new report, and the main row then takes a fresh NewId. Later
            // branches test id to choose between insert and update, and between the CREATED and
            // UPDATED history entries.
            var id = report.RPT_REC; // report id

            // [sql] a) TELNORO_RPT_MAIN

            var TELNORO_RPT_MAIN = new TELNORO_RPT_MAIN
            {
                REC_ID = id ?? NewId(),

                // required

                DESCRIPTION = report.INPUT_TITLE,
                VESSEL_ID = AppSetting.VESSEL.VESSEL_ID,

                // required & default

                CONFIDENTIAL = 0,
                RESPONSIBLE = report.INPUT_RESPONSIBLE,
                INITIATOR_NAME = AppSetting.USER.NAME.Truncate(50),
                REASSESSMENT_PERIOD = 0,
                ITEM_CODE = report.CATEGORY_ID == ReportAUId ? 28 : 25,
                STATUS_CODE = "1", //'1'
                ORIGINAL = 0,
                NONCONFORMITY_CODE = 0,
                INVOLVE_INTERNAL = report.INPUT_INVOLVE_INTERNAL, // For AU/IA If Involve ISM and ISPS OR ISPS Only then External = true ELSE External = false
                INVOLVE_EXTERNAL = report.INPUT_INVOLVE_INTERNAL == 0 ? DEFAULT_INVOLVE_EXTERNAL : 0,
                ETM = 0,
                INVOLVE_CREW = 0,
                INVOLVE_PERSONNEL = 0,
                INVOLVE_PASSENGER = 0,
                INVOLVE_VSLDAMAGE = 0,
                INVOLVE_CARGODAMAGE = 0,
                INVOLVE_THIRDPARTY = 0,
                INVOLVE_ENVDAMAGE = 0,
                INVOLVE_COMMERCIAL = 0,
                READY_CLOSE = 0,
                INVOLVE_EXTENSION = 0, //0
                COMMERCIAL_LINE = null,
                OWNER_AGENT = null,
                INCHARGE_AGENT = null,
                INVOLVE_PNI = 0, //0
                PNI_CODE = "0", //0
                INVOLVE_PNI_NUMBER = null,
                VOYAGE_NO = null,
                CHARTERER = null,
                SHIP_MASTER = null,
                SUPERINTENDENT = null,
                OPERATION_MANAGER = null,
                ROOTCAUSE_ANALYSIS = null,
                INVOLVE_MASTER = 0, //0
                INV_FIRST_NAME = null,
                INV_LAST_NAME = null,
                INV_CONTACT = null,
                INV_RANK = null,
                INV_NATIONALITY = null,
                PROJECT_CODE = null,
                AUTHORITY = null,
                AUDIT_EVENT_LINKREC = null,
                VSL_FOLLOWUP = 0, //0
                OFF_FOLLOWUP = 0, //0
                NO_OF_OBSERVATION = 0, //0
                OBSERVATION_OPEN = 0, //0
                OBSERVATION_OVERDUE = 0, //0
                NO_OF_NONCONFORMITY = 0, //0
                NONCONFORMITY_OPEN = 0, //0
                NONCONFORMITY_OVERDUE = 0, //0

                // edit when commit

                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,

                // meta

                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR  = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };
            // [sql] b) TELNORO_RPT_AUDIT_INSPECT

            var TELNORO_RPT_AUDIT_INSPECT = new TELNORO_RPT_AUDIT_INSPECT
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_RPT_MAIN.REC_ID,

                AUDITINSPECT_CODE = report.INPUT_AUDITINSPECT_CODE,

                DESCRIPTION = report.INPUT_DESCRIPTION?.Replace("\n", "\r\n"),
                PLN_PROPOSED_AUIS_PORTTOVSL = null,
                PLN_INITIAL_AUIS_PORT = null,
                PLN_FINAL_AUIS_PORT = null,
                INSPECTOR = null,
                PLN_AUDITINSPECT_RESULT = "102",
                AUDITINSPECT_DATE_FROM = report.INPUT_AUDITINSPECT_DATE_FROM,
                AUDITINSPECT_DATE_TO = report.INPUT_AUDITINSPECT_DATE_TO,
                AUDITINSPECT_STATUS = "92",
                DETENTION = 0,
                AUIS_PORT = report.INPUT_AUIS_PORT,
                AUIS_INSPECTOR = report.INPUT_AUIS_INSPECTOR,
                PORT_AGENT = null,
                SECOND_AUDITOR = null,

                // edit when commit

                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,

                // meta

                REC_DELETED = 0, // -1 WHEN DELETE
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };

            // [sql] c) TELNORO_RPT_VETTING_CHECKLISTGRP

            var TELNORO_RPT_VETTING_CHECKLISTGRP = new TELNORO_RPT_VETTING_CHECKLISTGRP
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_RPT_MAIN.REC_ID,

                SELFASS_CHECKLIST = report.INPUT_INVOLVE_INTERNAL == -1 ? 0 : 1, // For AU/IA If Involve ISM and ISPS OR ISPS Only then External = true ELSE External = false
                VETTING_CHECKLIST = report.INPUT_INVOLVE_INTERNAL == -1 ? 1 : 0, // For AU/IA If Involve ISM and ISPS OR ISPS Only then External = true ELSE External = false
                CHECKLISTTMPL_RECID = report.INPUT_CHECKLISTTMPL_RECID,

                // edit when commit

                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,

                // meta

                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };

            return Task.Run(() => 
            { 
				// variable

				var aff = 0;
				// check_type 1 marks a self-assessment group in the extra-group test below. It
				// also becomes the vetting flag of the extra group created there.
				var check_type = 1;

                // The transaction is committed only after all writes below succeed. Any exception
                // rolls it back and is rethrown.
                var trx = TELNOROTransaction();

                try
                {
                    // [sql] zzz INSERT/UPDATE

                    // a) TELNORO_RPT_MAIN
                    
                    if (id == null)
                    {
                        // For a new report, the full main row is inserted with all the defaults
                        // set above.
                        aff += TELNOROExecute(ScriptPrepare(TELNORO_RPT_MAIN).ToInsertCommand());
                    }
                    else
                    {
                        // For an existing report, the selector passes only REC_ID, the editable
                        // fields and the revision fields to the update command. Defaults such as
                        // STATUS_CODE and the creation fields in the model are left out of it.
                        aff += TELNOROExecute(ScriptPrepare(TELNORO_RPT_MAIN).Select(x => new object[] { x.REC_ID, x.DESCRIPTION, x.RESPONSIBLE, x.INVOLVE_INTERNAL, x.INVOLVE_EXTERNAL, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());
                    }

                    // b) TELNORO_RPT_AUDIT_INSPECT

                    if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_AUDIT_INSPECT WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", TELNORO_RPT_AUDIT_INSPECT.RPT_REC) == null)
                    {
                        // The audit-inspect row is inserted when the report has no live one, which
                        // covers every new report.
                        aff += TELNOROExecute(ScriptPrepare(TELNORO_RPT_AUDIT_INSPECT).ToInsertCommand());
                    }
                    else
                    {
                        // SetPK matches the stored row by RPT_REC, because the model's REC_ID is a
                        // fresh NewId that cannot equal the stored key.
                        aff += TELNOROExecute(ScriptPrepare(TELNORO_RPT_AUDIT_INSPECT).SetPK(x => x.RPT_REC).Select(x => new object[] { x.RPT_REC, x.DESCRIPTION, x.AUDITINSPECT_CODE, x.AUDITINSPECT_DATE_FROM, x.AUDITINSPECT_DATE_TO, x.AUIS_PORT, x.AUIS_INSPECTOR, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());
                    }

                    // c) TELNORO_RPT_VETTING_CHECKLISTGRP

                    var vettingchecklistgrp_recid = TELNOROFirstOrDefault<TELNORO_RPT_VETTING_CHECKLISTGRP>(
                        "SELECT REC_ID FROM TELNORO_RPT_VETTING_CHECKLISTGRP WHERE REC_DELETED = 0 AND RPT_REC = @P0 AND SELFASS_CHECKLIST = @P1 AND VETTING_CHECKLIST = @P2 LIMIT 1",
                        TELNORO_RPT_VETTING_CHECKLISTGRP.RPT_REC, TELNORO_RPT_VETTING_CHECKLISTGRP.SELFASS_CHECKLIST, TELNORO_RPT_VETTING_CHECKLISTGRP.VETTING_CHECKLIST)?.REC_ID;

                    // When a live group of the wanted kind exists, the model takes its REC_ID. The
                    // update, the seeding step and info.VETTCHECKLISTGRP_RECID then all refer to
                    // the stored group. Otherwise the model's new id stays.
                    TELNORO_RPT_VETTING_CHECKLISTGRP.REC_ID = vettingchecklistgrp_recid ?? TELNORO_RPT_VETTING_CHECKLISTGRP.REC_ID;

                    // A group of the wanted kind that does not exist yet is inserted. This happens
                    // for a new report, or when the involvement choice now asks for the other
                    // kind.
                    if (vettingchecklistgrp_recid == null)
                    {
                        aff += TELNOROExecute(ScriptPrepare(TELNORO_RPT_VETTING_CHECKLISTGRP).ToInsertCommand());
                    }
                    else
                    {
                        // For an existing group, only the revision fields are written, with
                        // RPT_REC and REC_DELETED named as the match columns. The template id is
                        // not part of this update.
                        aff += TELNOROExecute(ScriptPrepare(TELNORO_RPT_VETTING_CHECKLISTGRP).Select(x => new object[] { x.RPT_REC, x.REC_DELETED, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).SetPK(x => new object[] { x.RPT_REC, x.REC_DELETED }).ToUpdateCommand());
                    }
                    
                    // For a new report whose first group is self-assessment, a vetting group with
                    // the same template is added too. Example: INPUT_INVOLVE_INTERNAL 0 gives
                    // SELFASS 1 and VETTING 0, so the test passes and the extra group gets SELFASS
                    // 0 and VETTING 1. With -1 the first group is already vetting, and no extra
                    // group is added.
                    if (
                        id == null &&
                        TELNORO_RPT_VETTING_CHECKLISTGRP.SELFASS_CHECKLIST == check_type &&
                        TELNORO_RPT_VETTING_CHECKLISTGRP.VETTING_CHECKLIST == 0
                    )
                    {
                        var professional = new TELNORO_RPT_VETTING_CHECKLISTGRP
                        {
                            REC_ID = NewId(),
                            RPT_REC = TELNORO_RPT_MAIN.REC_ID,

                            SELFASS_CHECKLIST = 0, 
                            VETTING_CHECKLIST = check_type, 
                            CHECKLISTTMPL_RECID = report.INPUT_CHECKLISTTMPL_RECID,

                            // edit when commit

                            REC_REVDBID = AppSetting.DB_ID,
                            REC_REPLDATE = datetime,

                            // meta

                            REC_DELETED = 0,
                            REC_CREATOR = AppSetting.USER.USERID,
                            REC_CREDATE = datetime,
                            REC_REVISOR = AppSetting.USER.USERID,
                            REC_REVDATE = datetime
                        };

                        // This extra group gets no checklist rows from the seeding step below,
                        // which uses only the first group's id.
                        aff += TELNOROExecute(ScriptPrepare(professional).ToInsertCommand());
                    }

                    // [sql] d) TELNORO_RPT_DONEBY_INFO

                    aff += InsertReportHistory(TELNORO_RPT_MAIN.REC_ID, id == null ? "CREATED" : "UPDATED", datetime);

                    // [sql] e) TELNORO_RPT_VETTING_CHECKLIST

                    if (vettingchecklistgrp_recid == null)
                    {
                        // Seeding runs only for a group inserted in this call. The query reaches
                        // the template through the group row by its REC_ID, so it must run after
                        // that group's insert within the same transaction. GROUP BY returns each
                        // template item once.
                        var tmpl_item = TELNOROQuery<TELNORO_REG_CHECKLIST_TMPL_ITEM>(@"SELECT A.CHECKLISTTMPL_ITEM_RECID FROM TELNORO_REG_CHECKLIST_TMPL_ITEM A
							INNER JOIN TELNORO_REG_CHECKLIST_TMPL_SECT B ON A.CHECKLISTTMPL_SECT_RECID = B.CHECKLISTTMPL_SECT_RECID
							INNER JOIN TELNORO_REG_CHECKLIST_TMPL_GROUP C ON B.CHECKLISTTMPL_GROUP_RECID = C.CHECKLISTTMPL_GROUP_RECID
							INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP D ON C.CHECKLISTTMPL_RECID = D.CHECKLISTTMPL_RECID
							WHERE A.REC_DELETED = 0 AND D.REC_ID = @P0
							GROUP BY A.CHECKLISTTMPL_ITEM_RECID", TELNORO_RPT_VETTING_CHECKLISTGRP.REC_ID);

                        foreach (var item in tmpl_item)
                        {
                            // Each template item gets one blank checklist row under the new group,
                            // with every answer flag 0 and no comment.
                            var TELNORO_RPT_VETTING_CHECKLIST = new TELNORO_RPT_VETTING_CHECKLIST
                            {
                                REC_ID = NewId(),
                                VETTCHECKLISTGRP_RECID = TELNORO_RPT_VETTING_CHECKLISTGRP.REC_ID,

                                CHECKLISTTMPL_ITEM_RECID = item.CHECKLISTTMPL_ITEM_RECID,
                                COMMENTS = null,
                                COMPLIANCE = 0,
                                NOT_APPLICABLE = 0,
                                NC = 0,
                                OBS = 0,
                                DEF = 0,
                                NOT_SEEN = 0,

                                // edit when commit

                                REC_REVDBID = AppSetting.DB_ID,
                                REC_REPLDATE = datetime,

                                // meta

                                REC_DELETED = 0,
                                REC_CREATOR = AppSetting.USER.USERID,
                                REC_CREDATE = datetime,
                                REC_REVISOR = AppSetting.USER.USERID,
                                REC_REVDATE = datetime
                            };

                            aff += TELNOROExecute(ScriptPrepare(TELNORO_RPT_VETTING_CHECKLIST).ToInsertCommand());
                        }

                        // ITEM_TOTAL is set only when items were seeded. An existing group leaves
                        // the entry's total unchanged.
                        info.ITEM_TOTAL = tmpl_item.Count;
                    }

                    // [sql] commit

                    trx.Commit();
                    // report.Commit runs only after the database commit succeeds, so a failed save
                    // never reaches it.
                    report.Commit();

                    // COPY INFO

                    report.RPT_REC = info.RPT_REC = TELNORO_RPT_MAIN.REC_ID;
                    // The list entry is updated in place with the saved id, category, group id,
                    // title and start date, so it matches the stored report without reloading the
                    // list.
                    info.CATEGORY_ID = report.CATEGORY_ID;
                    info.VETTCHECKLISTGRP_RECID = TELNORO_RPT_VETTING_CHECKLISTGRP.REC_ID;
                    info.TITLE = TELNORO_RPT_MAIN.DESCRIPTION;
                    info.INSPECT_DATE_FROM = TELNORO_RPT_AUDIT_INSPECT.AUDITINSPECT_DATE_FROM;

                    // The creation date is set only for a new report. An update keeps the entry's
                    // original date.
                    if (id == null)
                    {
                        info.REC_CREDATE = datetime;
                    }

                    // INCL_NC, INCL_OBS, INCL_DEF

                    var sys_code = TELNOROFirstOrDefault<TELNORO_SYS_CODE>(@"SELECT INCL_NC, INCL_OBS, INCL_DEF FROM TELNORO_SYS_CODE WHERE REC_DELETED = 0 AND REC_ID = @P0", report.INPUT_AUDITINSPECT_CODE);

                    // The INCL flags of the chosen audit or inspection code are copied, with null
                    // read as 0, matching the IFNULL defaults used by GetReportInfoAsync.
                    info.INCL_NC = sys_code.INCL_NC ?? 0;
                    info.INCL_OBS = sys_code.INCL_OBS ?? 0;
                    info.INCL_DEF = sys_code.INCL_DEF ?? 0;

                    // DONE

                    return aff;
                }
                catch
                {
                    // The rollback discards this call's writes. The bare throw then rethrows the
                    // original exception with its stack trace.
                    trx.Rollback();

                    throw;
                }
            });
        }

        #endregion

        #region DeleteReportAsync

        /// <summary>
        /// Soft-deletes a report inside one transaction on the thread pool, returning the summed
        /// affected-row count. Each affected row gets REC_DELETED = -1, and the given datetime as
        /// its revision and replication date. Child rows are flagged before their parents, because
        /// the subqueries match only parents that are still live. Documents belonging to the
        /// report's checklist rows and findings are removed last.
        /// </summary>
        public static Task<int> DeleteReportAsync(string id, DateTime datetime)
        {
			return Task.Run(async () =>
			{
                var trx = TELNOROTransaction();

                try
                {
                    // TELNORO_RPT_DONEBY_INFO

                    var rows_affected = 0;

                    // Ids of live checklist rows, nonconformities, observations and deficiencies
                    // are read first. After the updates below, the REC_DELETED = 0 filters would
                    // no longer find them. These ids are passed to
                    // DocumentManager.GetDocumentAsync at the end.
                    var a_doc = TELNOROQuery(@"SELECT A.REC_ID FROM TELNORO_RPT_VETTING_CHECKLIST A
						INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP B ON A.VETTCHECKLISTGRP_RECID = B.REC_ID 
						WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.RPT_REC = @P0
						UNION ALL
						SELECT REC_ID FROM TELNORO_RPT_CARNC WHERE REC_DELETED = 0 AND RPT_REC = @P0
						UNION ALL
						SELECT REC_ID FROM TELNORO_RPT_OBSERVATION WHERE REC_DELETED = 0 AND RPT_REC = @P0
						UNION ALL
						SELECT REC_ID FROM TELNORO_RPT_DEFICIENCY WHERE REC_DELETED = 0 AND RPT_REC = @P0", id).ToArray(x => (string)x["REC_ID"]);

                    

                    // A vessel action's RPT_REC holds the REC_ID of a finding. Each finding type's
                    // actions are therefore flagged while that finding is still live; this update
                    // covers nonconformities.
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_VSLACTION SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 
						WHERE REC_ID IN (SELECT A.REC_ID FROM TELNORO_RPT_VSLACTION A
						INNER JOIN TELNORO_RPT_CARNC B ON A.RPT_REC = B.REC_ID WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.RPT_REC = @P1)", datetime, id);

                    // Same step for actions attached to observations.
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_VSLACTION SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 
						WHERE REC_ID IN (SELECT A.REC_ID FROM TELNORO_RPT_VSLACTION A
						INNER JOIN TELNORO_RPT_OBSERVATION B ON A.RPT_REC = B.REC_ID WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.RPT_REC = @P1)", datetime, id);

                    // Same step for actions attached to deficiencies.
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_VSLACTION SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 
						WHERE REC_ID IN (SELECT A.REC_ID FROM TELNORO_RPT_VSLACTION A
						INNER JOIN TELNORO_RPT_DEFICIENCY B ON A.RPT_REC = B.REC_ID WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.RPT_REC = @P1)", datetime, id);

                    // Checklist transaction rows are matched by ROOT_REC with no REC_DELETED
                    // filter, so rows already deleted also receive the new dates.
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_VETTING_CHECKLIST_TRX SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE ROOT_REC = @P1", datetime, id);

                    // Checklist rows are flagged before their groups, because the subquery needs a
                    // live group.
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_VETTING_CHECKLIST SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 
						WHERE REC_ID IN (SELECT A.REC_ID FROM TELNORO_RPT_VETTING_CHECKLIST A
						INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP B ON A.VETTCHECKLISTGRP_RECID = B.REC_ID WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.RPT_REC = @P1)", datetime, id);

                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_CARNC SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);

                    // Observation remarks must be flagged while their observations are still live.
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_OBSERVATION_REMARK SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 
						WHERE REC_ID IN (SELECT A.REC_ID FROM TELNORO_RPT_OBSERVATION_REMARK A
						INNER JOIN TELNORO_RPT_OBSERVATION B ON A.RPT_REC = B.REC_ID WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.RPT_REC = @P1)", datetime, id);
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_OBSERVATION SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);

                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_DEFICIENCY SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                    // Groups, the audit-inspect row and history rows are flagged once nothing
                    // below depends on their live state. The main row comes last.
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_VETTING_CHECKLISTGRP SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_AUDIT_INSPECT SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_DONEBY_INFO SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);

                    rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_MAIN SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND REC_ID = @P1", datetime, id);

                    // The document step runs only when ids were collected. An empty array skips
                    // it.
                    if (a_doc.Length > 0)
                    {
                        var document_manager = new DocumentManager();

                        // Documents for the collected ids are loaded, marked removed and saved
                        // with the same datetime, and the save's count is added to the total.
                        document_manager.Append(await DocumentManager.GetDocumentAsync(a_doc));
                        document_manager.RemoveAll();

                        rows_affected += DocumentManager.Save(document_manager, datetime);
                    }

                    // The commit comes after the document save, so a failure there also reaches
                    // the rollback below.
                    trx.Commit();

                    return rows_affected;
                }
                catch
                {
                    // Same rollback-and-rethrow handling as ExecuteReportAsync.
                    trx.Rollback();

                    throw;
                }
            });
        }

        #endregion

        #endregion
    }
}
