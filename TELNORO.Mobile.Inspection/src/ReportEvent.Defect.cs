/*
 * Reads, saves and soft-deletes defect reports for the current vessel, and serves the live defect
 * type and priority lists. Loading joins the defect row to its text row and attaches the stored
 * documents. Saving builds four rows sharing one defect id and hands them to SaveDefects on a
 * worker thread. Deleting marks those tables with REC_DELETED = -1 and clears the documents. The
 * load returns DEFECT_ITEM_ID as RPT_REC, and the save reuses RPT_REC as the defect id, so a
 * loaded defect is written back under its own id.
 */
using TELNORO.Common.Utilities.Extension;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TELNORO.Mobile.Inspection
{
    using Mobile.Inspection.Models;
    using Utilities;

    public partial class ReportEvent : Database
    {
        public static Task<List<TELNORO_REG_DEFECTS_TYPE>> GetDefectTypeAsync()
        {
            // Only types with REC_DELETED = 0 are returned, as code and description pairs.
            return TELNOROQueryAsync<TELNORO_REG_DEFECTS_TYPE>(@"SELECT TYPE_CODE, TYPE_DESCRIPTION FROM TELNORO_REG_DEFECTS_TYPE WHERE REC_DELETED = 0");
        }

        public static Task<List<TELNORO_REG_DEFECTS_PRIORITY>> GetDefectPriorityAsync()
        {
            // Priorities follow the same rule as types: live rows only, code and description.
            return TELNOROQueryAsync<TELNORO_REG_DEFECTS_PRIORITY>(@"SELECT PRIORITY_CODE, PRIORITY_DESCRIPTION FROM TELNORO_REG_DEFECTS_PRIORITY WHERE REC_DELETED = 0");
        }

        public static async Task<REPORT_DEFECT_DETAIL> GetDefectReportAsync(string id)
        {
            // @P0 binds the id and @P1 the current vessel's id. The INNER JOIN needs a live text
            // row, so a defect without one reads as missing. GROUP BY collapses several text rows
            // to one result, with SQLite picking DEFECT_FREETEXT from one of them. CATEGORY_ID is
            // a literal in the query.
            var result = await TELNOROFirstOrDefaultAsync<REPORT_DEFECT_DETAIL>(@"SELECT '1585' AS CATEGORY_ID,
                A.DEFECT_ITEM_ID AS RPT_REC, A.PLACE, A.DATE_OCCUR, A.DUE_DATE, A.TYPE_CODE, A.PRIORITY_CODE,
                B.DEFECT_FREETEXT
                FROM TELNORO_DEFECTS A 
                INNER JOIN TELNORO_DEFECTS_TEXT B ON A.DEFECT_ITEM_ID = B.DEFECT_ITEM_ID
                WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND A.DEFECT_ITEM_ID = @P0 AND A.VESSEL_ID = @P1
                GROUP BY A.DEFECT_ITEM_ID", id, AppSetting.VESSEL.VESSEL_ID);
            // Null means no live defect with this id on this vessel, or no live text row for it.
            if (result == null)
            {
                return null;
            }

            // Revert runs on the row just read, before the documents are added.
            result.Revert();

            // Documents are fetched under the defect category id and this defect id and appended
            // to the report's manager.
            result.DOCUMENT_MANAGER.Append(await DocumentManager.GetDocumentAsync(ReportDefectId, id));

            return result;
        }

        /// <summary>
        /// Writes a defect's four rows (defect, text, audit trail and report link) through
        /// SaveDefects, which inserts or updates them, saves the documents and fills info. Returns
        /// zero without touching the database when the report has no changes.
        /// </summary>
        public static Task<int> ExecuteDefectReportAsync(REPORT_EVENT_INFO info, REPORT_DEFECT_DETAIL report, DateTime datetime)
        {
            if (!report.HasChanges())
            {
                return Task.FromResult<int>(0);
            }

            // A null RPT_REC means a new defect; NewId supplies its id, and the other three rows
            // copy it from TELNORO_DEFECTS.
            var id = report.RPT_REC;

            // Besides the ids and audit fields, only place, free text, occurrence and due dates,
            // type and priority come from the report. Every part, project, job, approval and hold
            // column is set to null explicitly. DEFECT_DEFECTS gets the text with \n turned into
            // \r\n and passed through Truncate(2000). So "x\ny" becomes "x\r\ny".
            var TELNORO_DEFECTS = new TELNORO_DEFECTS()
            {
                DEFECT_ITEM_ID = id ?? NewId(),
                VESSEL_ID = AppSetting.VESSEL.VESSEL_ID,
                DEFECT_NO = null,
                PLACE = report.INPUT_PLACE,
                DEFECT_PART_ID = null,
                DEFECT_TYPE = 0,
                DEFECT_STATUS = "10",
                DEFECT_DEFECTS = report.INPUT_DEFECT_FREETEXT?.Replace("\n", "\r\n").Truncate(2000),
                DATE_OCCUR = report.INPUT_DATE_OCCUR,
                DUE_DATE = report.INPUT_DUE_DATE,
                FORMER_DAMAGE = 0,
                TYPE_CODE = report.INPUT_TYPE_CODE,
                RECURRENCE = null,
                DEFECT_PART_CODE = null,
                DEFECT_PART_DESCRIPTION = null,
                DEFECT_PART_MAKER = null,
                DEFECT_PART_MAKERSNO = null,
                DEFECT_PART_MODEL = null,
                DEFECT_PART_DRAWNO = null,
                DEFECT_PART_LOC_PATH = null,
                DEFECT_PART_SERIALNO = null,
                DEFECT_PART_MANUFDATE = null,
                DEFECT_PART_EXPDATE = null,
                PRIORITY_CODE = report.INPUT_PRIORITY_CODE,
                PROJECT_ITEM_ID = null,
                SECTION_ITEM_ID = null,
                RPT_MAIN_REC = null,
                JOB_ITEM_ID = null,
                YARD_NO = null,
                PNI_CODE = null,
                POLICY_NUMBER = null,
                EXTREF = null,
                OA_SEQ_KEY = null,
                OA_STATUS_ID = null,
                OA_APPROVAL_CODE = null,
                OA_REQUESTOR_LEVEL = null,
                ON_HOLD = null,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // The text row holds the same converted text without the Truncate(2000) step applied
            // to the defect row.
            var TELNORO_DEFECTS_TEXT = new TELNORO_DEFECTS_TEXT()
            {
                DEFECT_ITEM_ID = TELNORO_DEFECTS.DEFECT_ITEM_ID,
                DEFECT_FREETEXT = report.INPUT_DEFECT_FREETEXT?.Replace("\n", "\r\n"),
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // Each call produces a new audit row id and records a status change from null to "10",
            // matching DEFECT_STATUS above.
            var TELNORO_DEFECTS_AUDITTRAIL = new TELNORO_DEFECTS_AUDITTRAIL()
            {
                AUDIT_TRAIL_ID = NewId(),
                DEFECT_ITEM_ID = TELNORO_DEFECTS.DEFECT_ITEM_ID,
                DEFECT_CHANGETYPE = 0,
                DEFECT_CHANGEBY = AppSetting.USER.USERID,
                OLD_STATUS = null,
                NEW_STATUS = "10",
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // The link row ties the defect to its category through RPT_REC and gets a fresh REC_ID
            // on each call; TRANSFERRED starts at 0.
            var TELNORO_RPT_TRX = new TELNORO_RPT_TRX()
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_DEFECTS.DEFECT_ITEM_ID,
                RPT_CATEGORY_ID = ReportDefectId,
                CATEGORY_ID = ReportDefectId,
                TRANSFERRED = 0,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // The rows are written one after another with no shared transaction in this code, so
            // a failure partway leaves the earlier rows in place.
            return Task.Run(() =>
            {
                int rows_affected = 0;

                // SaveDefects is an instance method, hence the new ReportEvent; its return value
                // is passed through unchanged.
                rows_affected += new ReportEvent().SaveDefects(TELNORO_DEFECTS, TELNORO_DEFECTS_TEXT, TELNORO_DEFECTS_AUDITTRAIL, TELNORO_RPT_TRX, report, datetime, info);

                return rows_affected;
            });
        }

        public static Task<int> DeleteDefectReportAsync(string id, DateTime datetime)
        {
            return Task.Run(async () =>
            {
                int rows_affected = 0;

                // Every update matches only rows with REC_DELETED = 0, so a second delete adds
                // nothing for them, and no statement checks the vessel. All live audit rows of the
                // defect are marked together, whatever their number.
                rows_affected += TELNOROExecute("UPDATE TELNORO_DEFECTS_AUDITTRAIL SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND DEFECT_ITEM_ID = @P1", datetime, id);
                rows_affected += TELNOROExecute("UPDATE TELNORO_DEFECTS_TEXT SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND DEFECT_ITEM_ID = @P1", datetime, id);
                rows_affected += TELNOROExecute("UPDATE TELNORO_RPT_TRX SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                // The defect row is marked after the text, audit and link rows that carry its id.
                rows_affected += TELNOROExecute("UPDATE TELNORO_DEFECTS SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND DEFECT_ITEM_ID = @P1", datetime, id);

                // The defect's documents are loaded into a new manager, cleared with RemoveAll and
                // saved with the same datetime; Save's count joins the total.
                var manager = new DocumentManager();
                manager.Append(await DocumentManager.GetDocumentAsync(ReportDefectId, id));
                manager.RemoveAll();
                rows_affected += DocumentManager.Save(manager, datetime);

                return rows_affected;
            });
        }
    }
}
