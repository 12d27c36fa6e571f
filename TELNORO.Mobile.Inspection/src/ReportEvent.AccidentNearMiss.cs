/*
 * Writes, soft-deletes and reads incident reports through the ReportEvent database class. The save
 * path fills the main, event-detail, event and transaction rows on the passed info object, linking
 * each child to the main row's key. It then sums the counts from the corrective-action save and
 * the document save. Deletion flags every dependent table for a report id and then drops its
 * attached documents. The read side lists non-conformity codes and loads a non-conformity report
 * together with its immediate causes and documents.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;
using static TELNORO.Mobile.Inspection.AppSetting;

namespace TELNORO.Mobile.Inspection
{
    public partial class ReportEvent : Database
    {
        /// <summary>
        /// Builds the four rows of an accident or near-miss report into info and writes them with
        /// the corrective actions, causes and documents; an unchanged report returns 0 and leaves
        /// info untouched. Every row shares the same datetime as creation, revision and
        /// replication stamp.
        /// </summary>
        public static Task<int> ExecuteAccidentNearMissReportAsync(REPORT_EVENT_INFO info, REPORT_AI_NA_DETAIL report, DateTime datetime)
        {
            var rows_affected = -1;
            if (!report.HasChanges()) return Task.FromResult(0);
            // An existing report keeps its RPT_REC as the main key, and a null RPT_REC gets a
            // fresh NewId. The three child rows get new ids on every call, even when an existing
            // report is edited.
            var id = report.RPT_REC;

            // Item code is 21 when the category is ReportAIId and 22 for any other category. The
            // flags are fixed at 0 here.
            info.TELNORO_RPT_MAIN = new TELNORO_RPT_MAIN
            {
                REC_ID = id ?? NewId(),
                ITEM_CODE = report.CATEGORY_ID == ReportAIId ? 21 : 22,
                DESCRIPTION = report.INPUT_TITLE,
                STATUS_CODE = "1",
                VESSEL_ID = AppSetting.VESSEL.VESSEL_ID,
                ORIGINAL = 0,
                CONFIDENTIAL = 0,
                ETM = 0,
                RESPONSIBLE = report.INPUT_RESPONSIBLE,
                INVOLVE_CREW = 0,
                INVOLVE_PERSONNEL = 0,
                INVOLVE_PASSENGER = 0,
                INVOLVE_VSLDAMAGE = 0,
                INVOLVE_CARGODAMAGE = 0,
                INVOLVE_THIRDPARTY = 0,
                INVOLVE_ENVDAMAGE = 0,
                INVOLVE_COMMERCIAL = 0,
                RPT_EVENTDATE = report.INPUT_EVENT_DATE,
                READY_CLOSE = 0,
                REASSESSMENT_PERIOD = 0,
                INITIATOR_NAME = AppSetting.USER.NAME.Truncate(50),
                INVOLVE_EXTENSION = 0,
                INVOLVE_INTERNAL = 0,
                INVOLVE_EXTERNAL = 0,
                NONCONFORMITY_CODE = 0,
                INVOLVE_PNI = 0,
                PNI_CODE = "0",
                INVOLVE_MASTER = 0,
                VSL_FOLLOWUP = 0,
                OFF_FOLLOWUP = 0,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // The main row must be assigned before this row, because RPT_REC is read back from
            // info.TELNORO_RPT_MAIN.REC_ID. The description's line breaks are widened, so "a\nb"
            // is stored as "a\r\nb", and a null description stays null through ?. instead of
            // throwing.
            info.TELNORO_RPT_EVENTDETAIL = new TELNORO_RPT_EVENTDETAIL
            {
                REC_ID = NewId(),
                RPT_REC = info.TELNORO_RPT_MAIN.REC_ID,
                DESCRIPTION = report.INPUT_DESCRIPTION?.Replace("\n", "\r\n"),
                EVENT_DATE = report.INPUT_EVENT_DATE,
                LOCAL_TIME = report.INPUT_LOCAL_TIME,
                GMT = "<None>",
                MEDIA_COVERAGE = 0,
                LOC_GEOGRAPHICAL = null,
                RISK_PROBABILITY_BAK = null,
                RISK_PERSONNEL = null,
                RISK_ENVIRONMENT = null,
                RISK_PROPERTY = null,
                RISK_SERVICELOSS = null,
                LOC_ONBOARD = report.INPUT_LOC_ONBOARD,
                LOC_COMMENTS = null,
                OP_PERSONNEL_ACTIVITY = 0,
                OP_VESSEL_OPERATION = 0,
                OP_LOAD_CONDITION = 0,
                OP_COMMENTS = null,
                ENV_WIND_FORCE = 0,
                ENV_WIND_DIRECTION = 0,
                ENV_VISIBILITY = 0,
                ENV_WEATHER = 0,
                ENV_SEA = 0,
                ENV_SEA_DIRECTION = 0,
                ENV_CURRENT = 0,
                ENV_CURRENT_DIRECTION = 0,
                ENV_FAIRWAY = 0,
                ENV_EXT_COMMENTS = null,
                ENV_ILLUMINATION = 0,
                ENV_CLIMATE = 0,
                ENV_ACOUSTIC = 0,
                ENV_PHYSICAL = 0,
                ENV_WORK_COMMENTS = null,
                COMMENTS = null,
                RISK_PROBABILITY = null,
                LOCATION = "In Port",
                OCEAN_SEA_AREA = null,
                LATITUDE = null,
                LATITUDE_DIR = null,
                LONGITUDE = null,
                LONGITUDE_DIR = null,
                DEPARTURE_PORT = null,
                DEPARTURE_DATE = null,
                DESTINATION_PORT = null,
                PORT = null,
                COUNTRY = null,
                BERTH = null,
                PILOTAGE_AREA = null,
                ANCHORAGE_AREA = null,
                COMMENT_TEMP = null,
                DESCRIPTION_TEMP = null,
                SEVERITY_CODE = null,
                OP_DEPARTMENT = null,
                FMEA_RATING = null,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // Only EVENT_CODE comes from the input here; every other field is the shared audit
            // stamp.
            info.TELNORO_RPT_EVENT = new TELNORO_RPT_EVENT
            {
                REC_ID = NewId(),
                RPT_REC = info.TELNORO_RPT_MAIN.REC_ID,
                EVENT_CODE = report.INPUT_EVENT_CODE,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // RPT_CATEGORY_ID is always ReportEventId, while CATEGORY_ID copies the report's own
            // category, the same value that chose item code 21 or 22 above.
            info.TELNORO_RPT_TRX = new TELNORO_RPT_TRX
            {
                REC_ID = NewId(),
                RPT_REC = info.TELNORO_RPT_MAIN.REC_ID,
                RPT_CATEGORY_ID = ReportEventId,
                CATEGORY_ID = report.CATEGORY_ID,
                TRANSFERRED = decimal.Zero,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // The corrective actions are written (11's SaveAsync) before SaveDocumentAsync, which
            // then finds them committed and only stamps the report's audit flags.
            return Task.Run(async () =>
            {
                // A null corrective-action list is swapped for an empty one so SaveAsync always
                // receives a list. The two awaits run left to right, so the document save starts
                // only after the action save has finished. SaveDocumentAsync receives the original
                // RPT_REC, which stays null for a new report, rather than the generated REC_ID.
                return await new ReportEvent().SaveAsync(info.TELNORO_RPT_MAIN.REC_ID, report.INPUT_CORRECTIVE_ACTION ?? new List<CORRECTIVE_ACTION_DETAIL>(), 0, 0, datetime)
                    + await SaveDocumentAsync(id, info.TELNORO_RPT_MAIN, info.TELNORO_RPT_EVENTDETAIL, info.TELNORO_RPT_EVENT, null, null, info.TELNORO_RPT_TRX, datetime, report, info);
            });
        }

        /// <summary>
        /// Deletion is a soft delete: each row's REC_DELETED is set to -1, and REC_REVDATE and
        /// REC_REPLDATE are both stamped with datetime. Only rows still at REC_DELETED = 0 are
        /// updated, so rows already flagged are left as they are.
        /// </summary>
        public static Task<int> DeleteAccidentNearMissReportAsync(string id, DateTime datetime)
        {
            return Task.Run(async () =>
            {
                var rows_affected = 0;
                // Cause items must be flagged first, because the subquery finds them by joining to
                // causes with B.REC_DELETED = 0. If the causes were flagged first, the join would
                // match nothing and the items would stay live. Only causes of CAUSE_TYPE 446 are
                // covered here, while the next statement flags every cause of the report.
                rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_CAUSEITEM SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0
                    WHERE REC_ID IN (SELECT A.REC_ID FROM TELNORO_RPT_CAUSEITEM A
                    INNER JOIN TELNORO_RPT_CAUSE B ON A.CAUSE_REC = B.REC_ID
                    WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.CAUSE_TYPE = 446 AND B.RPT_REC = @P1)", datetime, id);
                rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_CAUSE SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_VSLACTION SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_EVENT SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_EVENTDETAIL SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_DONEBY_INFO SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_TRX SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                // The main row is matched on its own REC_ID, not on RPT_REC, and is flagged last
                // after all its dependents.
                rows_affected += TELNOROExecute(@"UPDATE TELNORO_RPT_MAIN SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND REC_ID = @P1", datetime, id);

                // The report's documents are loaded into a fresh manager, RemoveAll is applied,
                // and the manager is saved with the same datetime. Its returned count is added to
                // the rows flagged above.
                var manager = new DocumentManager();
                manager.Append(await DocumentManager.GetDocumentAsync(ReportEventId, id));
                manager.RemoveAll();
                rows_affected += DocumentManager.Save(manager, datetime);

                return rows_affected;
            });
        }

        /// <summary>
        /// Only codes that are neither deleted nor disabled and whose SYSCODE starts with "B5." are
        /// returned, ordered by TREE_LEVEL and then SEQ_NO.
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetNonConformityTypeAsync()
        {
            return TELNOROQueryAsync<TELNORO_SYS_CODE>(@"SELECT REC_ID, DESCRIPTION, PARENT_REC FROM TELNORO_SYS_CODE WHERE REC_DELETED = 0 AND DISABLE = 0 AND SYSCODE LIKE 'B5.%' ORDER BY TREE_LEVEL, SEQ_NO");
        }

        public static async Task<REPORT_NC_DETAIL> GetNonConformityReportAsync(string id)
        {
            // CATEGORY_ID is the literal '3160' whatever the stored row holds. The main row must
            // belong to the current vessel and join a report type abbreviated 'NC', so another
            // vessel's id yields no row. The event, CARNC, vessel-action and transaction tables
            // are LEFT JOINed, so a missing one only leaves its columns empty. Vessel actions hang
            // off the CARNC row's REC_ID, not the report's, and the transaction must match both
            // '3100' and '3160'. GROUP BY B.REC_ID collapses several matching child rows into one
            // result.
            var result = await TELNOROFirstOrDefaultAsync<REPORT_NC_DETAIL>(@"SELECT '3160' AS CATEGORY_ID,
                B.REC_ID AS RPT_REC, B.DESCRIPTION AS TITLE, B.NONCONFORMITY_CODE, B.RESPONSIBLE,
                C.DESCRIPTION, C.EVENT_DATE, C.LOCAL_TIME, C.LOC_ONBOARD,
                D.EVENT_CODE,
                E.DESCRIPTION, E.CATEGORY, E.VSL_OFF_SPECIFIC, E.ISSUED_DATE, E.COMPLETION_DUE_DATE AS DUE_DATE, E.RESOURCES,
                F.ACTION_TAKEN,
                G.LOC_ID
                FROM TELNORO_SYS_SF_RPTTYPE A 
                INNER JOIN TELNORO_RPT_MAIN B ON A.ITEM_CODE = B.ITEM_CODE
                INNER JOIN TELNORO_RPT_EVENTDETAIL C ON B.REC_ID = C.RPT_REC
                LEFT JOIN TELNORO_RPT_EVENT D ON D.REC_DELETED = 0 AND B.REC_ID = D.RPT_REC
                LEFT JOIN TELNORO_RPT_CARNC E ON E.REC_DELETED = 0 AND B.REC_ID = E.RPT_REC
                LEFT JOIN TELNORO_RPT_VSLACTION F ON F.REC_DELETED = 0 AND E.REC_ID = F.RPT_REC
                LEFT JOIN TELNORO_RPT_TRX G ON G.REC_DELETED = 0 AND B.REC_ID = G.RPT_REC AND G.RPT_CATEGORY_ID = '3100' AND G.CATEGORY_ID = '3160'
                WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND A.DESCRIPTION_ABBR = 'NC' AND B.REC_ID = @P0 AND B.VESSEL_ID = @P1
                GROUP BY B.REC_ID", id, AppSetting.VESSEL.VESSEL_ID);
            // When no row matches, null is returned before any cause or document lookup runs.
            if (result == null)
                return null;

            // Immediate causes are attached before Revert is called, and documents are appended
            // only after it.
            result.IMMEDIATE_CAUSE = await GetImmediateCauseAsync(id);
            result.Revert();
            result.DOCUMENT_MANAGER.Append(await DocumentManager.GetDocumentAsync(ReportEventId, id));

            return result;
        }
    }
}
