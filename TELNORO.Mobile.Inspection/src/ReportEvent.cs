/*
 * Supplies the lookup lists and report queries for event reporting on the current vessel, building
 * SQL that filters on the vessel id and user id held in AppSetting. GetReportInfoAsync merges five
 * report sources into one list, tags each row with the category ids below, keeps only rows that
 * have a matching transfer row, and then attaches documents from DocumentManager by report id.
 * GetAccidentNearMissReportAsync loads one accident or near-miss report and fills its cause,
 * action and document lists through further queries. The other methods return code or user rows,
 * each restricted to rows that are not deleted.
 */
using TELNORO.Common.Utilities.Extension;
using TELNORO.Framework.Entity;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TELNORO.Mobile.Inspection
{
    public partial class ReportEvent : Database
    {
        /// <summary>
        /// These ids are embedded in report queries and compared with TELNORO_RPT_TRX category
        /// columns, so changing one value hides the matching reports.
        /// </summary>
        public const string ReportEventId = "3100";
        /// <summary>
        /// The AI, NA, NC and SFI ids appear as CATEGORY_ID under the shared RPT_CATEGORY_ID
        /// ReportEventId. For example, a near-miss row carries the pair (3100, 3140).
        /// </summary>
        public const string ReportAIId = "3120";
        public const string ReportNAId = "3140";
        public const string ReportNCId = "3160";
        public const string ReportSFIId = "3180";
        /// <summary>
        /// Defect, Claim and Finding use the same value for both RPT_CATEGORY_ID and CATEGORY_ID,
        /// so a defect row carries (1585, 1585).
        /// </summary>
        public const string ReportDefectId = "1585";
        public const string ReportClaimId = "1580";
        public const string ReportFindingId = "3051";

        /// <summary>
        /// This is an iterator, so the type query runs when enumeration starts rather than at the
        /// call, and it runs again on each new enumeration. The seven entries are always yielded in
        /// the fixed order Finding, NA, AI, NC, SFI, Defect, Claim.
        /// </summary>
        public static IEnumerable<REPORT_EVENT_TYPE> GetReportEventType()
        {
            // Only the four abbreviations that have configurable names are fetched. Finding,
            // Defect and Claim keep fixed labels.
            var result = TELNOROQuery<TELNORO_SYS_SF_RPTTYPE>("SELECT DESCRIPTION, DESCRIPTION_ABBR FROM TELNORO_SYS_SF_RPTTYPE WHERE REC_DELETED = 0 AND SENT_STATUS = 'N' AND DESCRIPTION_ABBR IN('AI', 'NA', 'NC', 'SFI')");
            yield return new REPORT_EVENT_TYPE(ReportFindingId, "Finding");
            // If no matching row exists, or it is deleted or has SENT_STATUS other than 'N', the
            // built-in English label is used. That way every entry always has a name.
            yield return new REPORT_EVENT_TYPE(ReportNAId, result.FirstOrDefault(x => x.DESCRIPTION_ABBR == "NA")?.DESCRIPTION ?? "Near Miss");
            yield return new REPORT_EVENT_TYPE(ReportAIId, result.FirstOrDefault(x => x.DESCRIPTION_ABBR == "AI")?.DESCRIPTION ?? "Accident/Incident");
            yield return new REPORT_EVENT_TYPE(ReportNCId, result.FirstOrDefault(x => x.DESCRIPTION_ABBR == "NC")?.DESCRIPTION ?? "Non-Conformity");
            yield return new REPORT_EVENT_TYPE(ReportSFIId, result.FirstOrDefault(x => x.DESCRIPTION_ABBR == "SFI")?.DESCRIPTION ?? "Suggestion for Improvement");
            yield return new REPORT_EVENT_TYPE(ReportDefectId, "Defect");
            yield return new REPORT_EVENT_TYPE(ReportClaimId, "Claim");
        }

        /// <summary>
        /// The pattern 'B22.%' matches only codes below B22, not the B22 row itself. Rows come back
        /// sorted by TREE_LEVEL and then SEQ_NO, and PARENT_REC gives each row's parent.
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetLocationAsync() => TELNOROQueryAsync<TELNORO_SYS_CODE>("SELECT REC_ID, DESCRIPTION, PARENT_REC FROM TELNORO_SYS_CODE WHERE REC_DELETED = 0 AND DISABLE = 0 AND SYSCODE LIKE 'B22.%' ORDER BY TREE_LEVEL, SEQ_NO");

        /// <summary>
        /// This lists users who hold element SAFIR_2RESPON with right 'Y' for product 'BN', granted
        /// either directly or through a role, and who appear in the vessel list for the current
        /// vessel. Both union branches emit the same element and right, so UNION collapses a user
        /// granted both ways into one grant row.
        /// </summary>
        public static Task<List<TELNORO_SEC_USER>> GetResponsibleAsync() => TELNOROQueryAsync<TELNORO_SEC_USER>($@"SELECT SU.USERID, SU.NAME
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

        /// <summary>
        /// This query is the same as GetResponsibleAsync except that it checks element
        /// SAFIR_2RESOURCE.
        /// </summary>
        public static Task<List<TELNORO_SEC_USER>> GetResourceAsync() => TELNOROQueryAsync<TELNORO_SEC_USER>($@"SELECT SU.USERID, SU.NAME
                FROM TELNORO_SEC_USER SU, TELNORO_VUSER_VESSELLIST VS,
                (SELECT UEA.USERID, UEA.ELEMENTID, UEA.ACCESSRIGHTID
                FROM TELNORO_SEC_USER_GRANT UEA
                INNER JOIN TELNORO_SEC_USER_PRODUCT UP ON UEA.USERID = UP.USERID
                WHERE (UEA.REC_DELETED = 0) AND (UP.PRODUCT_CODE = 'BN') AND (UEA.ELEMENTID = 'SAFIR_2RESOURCE') AND (UEA.ACCESSRIGHTID = 'Y')
                UNION
                SELECT UR.USERID, REA.ELEMENTID, REA.ACCESSRIGHTID
                FROM TELNORO_SEC_USER_ROLE UR
                INNER JOIN TELNORO_SEC_ROLE_GRANT REA ON UR.ROLEID = REA.ROLEID
                INNER JOIN TELNORO_SEC_ROLE_PRODUCT RP ON REA.ROLEID = RP.ROLEID
                WHERE (REA.REC_DELETED = 0) AND (UR.REC_DELETED = 0) AND (RP.PRODUCT_CODE = 'BN') AND (REA.ELEMENTID = 'SAFIR_2RESOURCE') AND REA.ACCESSRIGHTID = 'Y') A
                WHERE (VS.VESSEL_ID = @P0) AND (SU.USERID = VS.USERID) AND (SU.REC_DELETED = 0) AND (SU.USERID = A.USERID)
                ORDER BY SU.NAME", AppSetting.VESSEL.VESSEL_ID);

        /// <summary>
        /// Unlike the location query, each group here includes its root code as well as its
        /// descendants. B5 is not among the groups. 'B1.%' does not match 'B10', so only dotted
        /// children of B1 are taken.
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetEventCodeAsync() => TELNOROQueryAsync<TELNORO_SYS_CODE>(@"SELECT REC_ID, DESCRIPTION, PARENT_REC FROM TELNORO_SYS_CODE
                WHERE REC_DELETED = 0 AND DISABLE = 0 AND
                ((SYSCODE = 'B1' OR SYSCODE LIKE 'B1.%') OR
                (SYSCODE = 'B2' OR SYSCODE LIKE 'B2.%') OR
                (SYSCODE = 'B3' OR SYSCODE LIKE 'B3.%') OR
                (SYSCODE = 'B4' OR SYSCODE LIKE 'B4.%') OR
                (SYSCODE = 'B6' OR SYSCODE LIKE 'B6.%'))
                ORDER BY TREE_LEVEL, SEQ_NO");

        /// <summary>
        /// Only codes below C1 are returned, because the pattern needs the dot, so C1 itself is
        /// excluded.
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetImmediateCauseAsync() => TELNOROQueryAsync<TELNORO_SYS_CODE>("SELECT REC_ID, DESCRIPTION, PARENT_REC FROM TELNORO_SYS_CODE WHERE REC_DELETED = 0 AND DISABLE = 0 AND SYSCODE LIKE 'C1.%' ORDER BY TREE_LEVEL, SEQ_NO");

        /// <summary>
        /// 'H%' has no dot, so it matches 'H' itself and any code starting with H, such as 'H',
        /// 'H1.2' or 'HX'.
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetImprovementActionCodeAsync() => TELNOROQueryAsync<TELNORO_SYS_CODE>("SELECT REC_ID, DESCRIPTION, PARENT_REC FROM TELNORO_SYS_CODE WHERE REC_DELETED = 0 AND DISABLE = 0 AND SYSCODE LIKE 'H%' ORDER BY TREE_LEVEL, SEQ_NO");

        /// <summary>
        /// The outer GROUP BY RPT.REC_ID leaves at most one row per record id across all five
        /// sources. Rows are ordered newest first by REC_CREDATE.
        /// </summary>
        public static async Task<List<REPORT_EVENT_INFO>> GetReportInfoAsync()
        {
            // Each branch of the union maps its own source to the same column set and tags rows
            // with a category pair from the constants above; the outer join to TELNORO_RPT_TRX
            // needs both RPT_CATEGORY_ID and CATEGORY_ID to match, so a branch emitting a
            // different pair yields no rows. Rows without a matching TRX row are dropped, so
            // IFNULL only covers a null TRANSFERRED value. The vessel list join limits results to
            // vessels the current user is assigned to.
            var result = await TELNOROQueryAsync<REPORT_EVENT_INFO>($@"SELECT RPT.REC_ID AS RPT_REC, RPT.RPT_CATEGORY_ID, RPT.CATEGORY_ID, RPT.REPORT_TYPE, RPT.TITLE, RPT.DESCRIPTION,
                (SELECT NAME FROM TELNORO_SEC_USER WHERE REC_DELETED = 0 AND USERID = RPT.REC_CREATOR LIMIT 1) AS REC_CREATOR_NAME, RPT.REC_CREDATE,
                IFNULL(TRX.TRANSFERRED, 0) AS IS_TRANSFER FROM
	
	                (SELECT A.DESCRIPTION AS REPORT_TYPE, '{ReportEventId}' AS RPT_CATEGORY_ID,
                        (CASE WHEN A.DESCRIPTION_ABBR = 'AI' THEN '{ReportAIId}'
                        WHEN A.DESCRIPTION_ABBR = 'NA' THEN '{ReportNAId}'
                        ELSE '{ReportNCId}' END) AS CATEGORY_ID,
                    B.REC_ID, B.DESCRIPTION AS TITLE, C.DESCRIPTION, B.REC_CREATOR, B.REC_CREDATE
                    FROM TELNORO_SYS_SF_RPTTYPE A
                    INNER JOIN TELNORO_RPT_MAIN B ON A.ITEM_CODE = B.ITEM_CODE
                    INNER JOIN TELNORO_RPT_EVENTDETAIL C ON B.REC_ID = C.RPT_REC
                    WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND B.STATUS_CODE = '1' AND B.ITEM_CODE IN (21, 22, 23) AND B.VESSEL_ID = @P0
                    GROUP BY B.REC_ID

	                UNION ALL
	                SELECT A.DESCRIPTION AS REPORT_TYPE, '{ReportEventId}' AS RPT_CATEGORY_ID, '{ReportSFIId}' AS CATEGORY_ID,
                    B.REC_ID, B.DESCRIPTION AS TITLE, D.COMMENTS AS DESCRIPTION, B.REC_CREATOR, B.REC_CREDATE
                    FROM TELNORO_SYS_SF_RPTTYPE A
                    INNER JOIN TELNORO_RPT_MAIN B ON A.ITEM_CODE = B.ITEM_CODE
                    LEFT JOIN TELNORO_RPT_SUGGESTION C ON C.REC_DELETED = 0 AND B.REC_ID = C.RPT_REC
                    LEFT JOIN TELNORO_RPT_SUGGESTION_REMARK D ON D.REC_DELETED = 0 AND C.REC_ID = D.SUGGEST_REC
                    WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.STATUS_CODE = '1' AND B.ITEM_CODE = 26 AND B.VESSEL_ID = @P0
                    GROUP BY B.REC_ID

	                UNION ALL
	                SELECT 'Defect' AS REPORT_TYPE, '{ReportDefectId}' AS RPT_CATEGORY_ID, '{ReportDefectId}' AS CATEGORY_ID,
                    A.DEFECT_ITEM_ID AS REC_ID, NULL AS TITLE, B.DEFECT_FREETEXT AS DESCRIPTION, A.REC_CREATOR , A.REC_CREDATE                    
                    FROM TELNORO_DEFECTS A 
                    INNER JOIN TELNORO_DEFECTS_TEXT B ON A.DEFECT_ITEM_ID = B.DEFECT_ITEM_ID
                    WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND A.VESSEL_ID = @P0
                    GROUP BY A.DEFECT_ITEM_ID

	                UNION ALL
	                SELECT 'Claim' AS REPORT_TYPE, '{ReportClaimId}' AS RPT_CATEGORY_ID, '{ReportClaimId}' AS CATEGORY_ID,
                    A.CLAIM_ITEM_ID AS REC_ID, NULL AS TITLE, B.CLAIM_FREETEXT AS DESCRIPTION, A.REC_CREATOR , A.REC_CREDATE                    
                    FROM TELNORO_CLAIMS A 
                    INNER JOIN TELNORO_CLAIMS_TEXT B ON A.CLAIM_ITEM_ID = B.CLAIM_ITEM_ID
                    WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND A.VESSEL_ID = @P0
                    GROUP BY A.CLAIM_ITEM_ID
	
	                UNION ALL
	                SELECT 'Finding' AS REPORT_TYPE, '{ReportFindingId}' AS RPT_CATEGORY_ID, '{ReportFindingId}' AS CATEGORY_ID, FINDING_ITEM_ID AS REC_ID, NULL AS TITLE, DESCRIPTION, REC_CREATOR , REC_CREDATE
					FROM TELNORO_FINDING WHERE REC_DELETED = 0 AND VESSEL_ID = @P0) 

                RPT, TELNORO_VUSER_VESSELLIST VSL
                INNER JOIN TELNORO_RPT_TRX TRX ON RPT.REC_ID = TRX.RPT_REC
                WHERE TRX.REC_DELETED = 0 AND RPT.RPT_CATEGORY_ID = TRX.RPT_CATEGORY_ID AND RPT.CATEGORY_ID = TRX.CATEGORY_ID AND VSL.VESSEL_ID = @P0 AND VSL.USERID = @P1
                GROUP BY RPT.REC_ID
                ORDER BY RPT.REC_CREDATE DESC", AppSetting.VESSEL.VESSEL_ID, AppSetting.USER.USERID);
            // With no reports, the method returns the empty list without asking DocumentManager
            // for documents.
            if (result.Count == 0)
                return result;
            (await DocumentManager.GetDocumentAsync(result.Select(x => x.RPT_REC).ToArray())).GroupBy(x => x.ITEM_ID).ForEach(x =>
            {
                // Documents are grouped by ITEM_ID and matched to reports by RPT_REC. Because
                // record ids are unique in the result, each group goes to at most one report. A
                // group with no matching report, or a report whose DOCUMENT_MANAGER is null, is
                // skipped.
                result.FirstOrDefault(v => v.RPT_REC == x.Key)?.DOCUMENT_MANAGER?.Append(x);
            });
            return result;
        }

        /// <summary>
        /// The method returns null when the id does not exist, belongs to another vessel, or is not
        /// an AI or NA type. Unlike the list query, it does not filter on STATUS_CODE. The
        /// CATEGORY_ID literals have the same values as ReportAIId and ReportNAId but are written
        /// out in the SQL, and any type other than AI maps to the NA id.
        /// </summary>
        public static async Task<REPORT_AI_NA_DETAIL> GetAccidentNearMissReportAsync(string id)
        {
            var result = await TELNOROFirstOrDefaultAsync<REPORT_AI_NA_DETAIL>($@"SELECT (CASE WHEN A.DESCRIPTION_ABBR = 'AI' THEN '3120' ELSE '3140' END) AS CATEGORY_ID,
                B.REC_ID AS RPT_REC, B.DESCRIPTION AS TITLE, B.RESPONSIBLE, 
                C.DESCRIPTION, C.EVENT_DATE, C.LOCAL_TIME, C.LOC_ONBOARD,
                D.EVENT_CODE                
                FROM TELNORO_SYS_SF_RPTTYPE A 
                INNER JOIN TELNORO_RPT_MAIN B ON A.ITEM_CODE = B.ITEM_CODE
                INNER JOIN TELNORO_RPT_EVENTDETAIL C ON B.REC_ID = C.RPT_REC
                LEFT JOIN TELNORO_RPT_EVENT D ON D.REC_DELETED = 0 AND B.REC_ID = D.RPT_REC
                WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND A.DESCRIPTION_ABBR IN ('AI', 'NA') AND B.REC_ID = @P0 AND B.VESSEL_ID = @P1
                GROUP BY B.REC_ID", id, AppSetting.VESSEL.VESSEL_ID);

            // Returning early here skips the cause, action and document queries for a missing
            // report.
            if (result == null)
                return null;

            // The cause list and the action list are each loaded by a separate query keyed on the
            // same report id.
            result.IMMEDIATE_CAUSE = await GetImmediateCauseAsync(id);
            result.CORRECTIVE_ACTION = await GetCorrectiveActionAsync(id);

            // Revert runs only after both child lists are assigned.
            result.Revert();
            // Documents are fetched by the event category id together with the report id, whereas
            // the list method looks them up by report ids alone.
            result.DOCUMENT_MANAGER.Append(await DocumentManager.GetDocumentAsync(ReportEventId, id));
            return result;
        }
    }
}
