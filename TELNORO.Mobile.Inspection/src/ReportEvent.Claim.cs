/*
 * Reads, saves and soft-deletes claim reports for the current vessel, and lists the live claim
 * types. Loading joins the claim row to its text row and attaches the stored documents. Saving
 * builds four rows that share one claim id and hands them to SaveClaim on a worker thread.
 * Deleting marks the same tables with REC_DELETED = -1 and clears the documents. The load maps
 * CLAIM_ITEM_ID to RPT_REC, and the save reuses RPT_REC as the claim id, so a loaded claim is
 * written back under its own id.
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
        public static Task<List<TELNORO_REG_CLAIMS_TYPE>> GetClaimTypeAsync()
        {
            // Only live types (REC_DELETED = 0) are listed, with just their code and description.
            return TELNOROQueryAsync<TELNORO_REG_CLAIMS_TYPE>(@"SELECT TYPE_CODE, TYPE_DESCRIPTION FROM TELNORO_REG_CLAIMS_TYPE WHERE REC_DELETED = 0");
        }

        public static async Task<REPORT_CLAIM_DETAIL> GetClaimReportAsync(string id)
        {
            // @P0 takes the id and @P1 the current vessel, so another vessel's claim reads as
            // missing. The INNER JOIN drops a claim with no live text row. GROUP BY folds several
            // live text rows into one result, and SQLite then takes CLAIM_FREETEXT from one of
            // them. CATEGORY_ID is a fixed literal, not a stored column.
            var result = await TELNOROFirstOrDefaultAsync<REPORT_CLAIM_DETAIL>(@"SELECT '1580' AS CATEGORY_ID,
                A.CLAIM_ITEM_ID AS RPT_REC, A.PLACE, A.DATE_OCCUR, A.TYPE_CODE,
                B.CLAIM_FREETEXT
                FROM TELNORO_CLAIMS A 
                INNER JOIN TELNORO_CLAIMS_TEXT B ON A.CLAIM_ITEM_ID = B.CLAIM_ITEM_ID
                WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND A.CLAIM_ITEM_ID = @P0 AND A.VESSEL_ID = @P1
                GROUP BY A.CLAIM_ITEM_ID", id, AppSetting.VESSEL.VESSEL_ID);
            // Null covers an unknown id, a deleted claim, another vessel's claim and a claim
            // without live text.
            if (result == null)
            {
                return null;
            }

            // Revert is called on the freshly read row before any documents are attached to it.
            result.Revert();

            // Documents are looked up by the claim category id and the same claim id, then
            // appended to the report's own manager.
            result.DOCUMENT_MANAGER.Append(await DocumentManager.GetDocumentAsync(ReportClaimId, id));

            return result;
        }

        /// <summary>
        /// Writes a claim's four rows sharing one id (claim, text, audit trail and report link)
        /// through SaveClaim, which inserts or updates them, saves the documents and fills info.
        /// Returns zero with no writes when nothing changed.
        /// </summary>
        public static Task<int> ExecuteClaimReportAsync(REPORT_EVENT_INFO info, REPORT_CLAIM_DETAIL report, DateTime datetime)
        {
            if (!report.HasChanges())
            {
                return Task.FromResult<int>(0);
            }

            // A null RPT_REC marks a new claim. NewId then supplies one fresh id, which the text,
            // audit-trail and link rows all copy from TELNORO_CLAIMS.
            var id = report.RPT_REC;

            // The claim row stores the free text with each \n turned into \r\n and passed through
            // Truncate(2000); the text row keeps it uncut. For example, "a\nb" is stored as
            // "a\r\nb" in both rows. Creator, revisor and every date take the one datetime passed
            // in.
            var TELNORO_CLAIMS = new TELNORO_CLAIMS()
            {
                CLAIM_ITEM_ID = id ?? NewId(),
                VESSEL_ID = AppSetting.VESSEL.VESSEL_ID,
                PLACE = report.INPUT_PLACE,
                CLAIM_DEFECTS = report.INPUT_CLAIM_FREETEXT?.Replace("\n", "\r\n").Truncate(2000),
                CLAIM_TYPE = 0,
                CLAIM_STATUS = "10",
                FORMER_DAMAGE = 0,
                DATE_OCCUR = report.INPUT_DATE_OCCUR,
                TYPE_CODE = report.INPUT_TYPE_CODE,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            var TELNORO_CLAIMS_TEXT = new TELNORO_CLAIMS_TEXT()
            {
                CLAIM_ITEM_ID = TELNORO_CLAIMS.CLAIM_ITEM_ID,
                CLAIM_FREETEXT = report.INPUT_CLAIM_FREETEXT?.Replace("\n", "\r\n"),
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // The audit row gets a new id on every call and records a status going from null to
            // the same "10" the claim row carries.
            var TELNORO_CLAIMS_AUDITTRAIL = new TELNORO_CLAIMS_AUDITTRAIL()
            {
                AUDIT_TRAIL_ID = NewId(),
                CLAIM_ITEM_ID = TELNORO_CLAIMS.CLAIM_ITEM_ID,
                CLAIM_CHANGETYPE = 0,
                CLAIM_CHANGEBY = AppSetting.USER.USERID,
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

            // The link row also gets a new id on every call and points back at the claim through
            // RPT_REC, with TRANSFERRED starting at 0.
            var TELNORO_RPT_TRX = new TELNORO_RPT_TRX()
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_CLAIMS.CLAIM_ITEM_ID,
                RPT_CATEGORY_ID = ReportClaimId,
                CATEGORY_ID = ReportClaimId,
                TRANSFERRED = 0,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // The rows are separate calls with no shared transaction here; a failure midway keeps
            // the rows already written.
            return Task.Run(() =>
            {
                int rows_affected = 0;

                // SaveClaim is an instance method, so a throwaway ReportEvent is created; its
                // count is the whole result.
                rows_affected += new ReportEvent().SaveClaim(TELNORO_CLAIMS, TELNORO_CLAIMS_TEXT, TELNORO_CLAIMS_AUDITTRAIL, TELNORO_RPT_TRX, report, datetime, info);

                return rows_affected;
            });
        }

        public static Task<int> DeleteClaimReportAsync(string id, DateTime datetime)
        {
            return Task.Run(async () =>
            {
                int rows_affected = 0;

                // Each statement touches only live rows, so a repeated delete adds 0 for them, and
                // none is filtered by vessel. Every live audit-trail row of the claim is marked,
                // however many there are. A claim with one row in each table adds 4 from these
                // updates.
                rows_affected += TELNOROExecute("UPDATE TELNORO_CLAIMS_AUDITTRAIL SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND CLAIM_ITEM_ID = @P1", datetime, id);
                rows_affected += TELNOROExecute("UPDATE TELNORO_CLAIMS_TEXT SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND CLAIM_ITEM_ID = @P1", datetime, id);
                rows_affected += TELNOROExecute("UPDATE TELNORO_RPT_TRX SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                // The claim row itself is marked last, after the rows that refer to it.
                rows_affected += TELNOROExecute("UPDATE TELNORO_CLAIMS SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND CLAIM_ITEM_ID = @P1", datetime, id);

                // The claim's documents are loaded into a fresh manager, cleared with RemoveAll
                // and saved with the same datetime; Save's count is added to the total.
                var manager = new DocumentManager();
                manager.Append(await DocumentManager.GetDocumentAsync(ReportClaimId, id));
                manager.RemoveAll();
                rows_affected += DocumentManager.Save(manager, datetime);

                return rows_affected;
            });
        }
    }
}
