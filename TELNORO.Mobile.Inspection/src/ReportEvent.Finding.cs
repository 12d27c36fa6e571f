/*
 * Reads, saves and soft-deletes finding reports for the current vessel. A finding is one row plus
 * a link row, and the link row holds the location. Loading reads both with the documents. Saving
 * builds the two rows under one id and passes them to SaveFinding on a worker thread. Deleting
 * marks both rows and clears the documents.
 */
using TELNORO.Common.Utilities.Extension;
using SQLite;
using System;
using System.Threading.Tasks;

namespace TELNORO.Mobile.Inspection
{
    using Mobile.Inspection.Models;
    using Utilities;

    public partial class ReportEvent : Database
    {
        public static async Task<REPORT_FINDING_DETAIL> GetFindingReportAsync(string id)
        {
            // The LEFT JOIN keeps a finding that has no live link row, and LOC_ID is then null.
            // GROUP BY reduces several matching link rows to one result, with SQLite taking LOC_ID
            // from one of them. @P0 is the id and @P1 the current vessel.
            var result = await TELNOROFirstOrDefaultAsync<REPORT_FINDING_DETAIL>(@"SELECT '3051' AS CATEGORY_ID,
                A.FINDING_ITEM_ID AS RPT_REC, A.DESCRIPTION,
                B.LOC_ID
                FROM TELNORO_FINDING A 
                LEFT JOIN TELNORO_RPT_TRX B ON B.REC_DELETED = 0 AND A.FINDING_ITEM_ID = B.RPT_REC AND B.RPT_CATEGORY_ID = '3051' AND B.CATEGORY_ID = '3051'
                WHERE A.REC_DELETED = 0 AND A.FINDING_ITEM_ID = @P0 AND A.VESSEL_ID = @P1
                GROUP BY A.FINDING_ITEM_ID", id, AppSetting.VESSEL.VESSEL_ID);
            // Null means no live finding with this id on this vessel; a missing link row alone
            // does not cause it.
            if (result == null)
            {
                return null;
            }

            result.Revert();

            // Documents are fetched under the finding category id and the finding id.
            result.DOCUMENT_MANAGER.Append(await DocumentManager.GetDocumentAsync(ReportFindingId, id));

            return result;
        }

        /// <summary>
        /// Unlike defects and claims, there is no change check here, so every call writes the rows
        /// (SaveFinding inserts or updates them, saves the documents and fills info). The link row
        /// carries the location, which the finding row lacks.
        /// </summary>
        public static Task<int> ExecuteFindingReportAsync(REPORT_EVENT_INFO info, REPORT_FINDING_DETAIL report, DateTime datetime)
        {
            // A null RPT_REC means a new finding, and NewId below then provides the id the link
            // row copies.
            var id = report.RPT_REC;

            // The description gets each \n turned into \r\n but, unlike the claim and defect text,
            // is not truncated.
            var TELNORO_FINDING = new TELNORO_FINDING()
            {
                FINDING_ITEM_ID = id ?? NewId(),
                VESSEL_ID = AppSetting.VESSEL.VESSEL_ID,
                DESCRIPTION = report.INPUT_DESCRIPTION?.Replace("\n", "\r\n"),
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // A fresh REC_ID is made on every call, and INPUT_LOC_ID is stored here because the
            // finding row has no location column.
            var TELNORO_RPT_TRX = new TELNORO_RPT_TRX()
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_FINDING.FINDING_ITEM_ID,
                RPT_CATEGORY_ID = ReportFindingId,
                CATEGORY_ID = ReportFindingId,
                LOC_ID = report.INPUT_LOC_ID,
                TRANSFERRED = 0,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime,
            };

            // There is no shared transaction, so a failure partway leaves the rows already
            // written.
            return Task.Run(() =>
            {
                int rows_affected = 0;

                // SaveFinding's count is the whole result.
                rows_affected += new ReportEvent().SaveFinding(TELNORO_FINDING, TELNORO_RPT_TRX, report, datetime, info);

                return rows_affected;
            });
        }

        public static Task<int> DeleteFindingReportAsync(string id, DateTime datetime)
        {
            return Task.Run(async () =>
            {
                int rows_affected = 0;

                // Only live rows are marked, so a repeated delete adds 0. Neither update filters
                // by vessel. The link row is marked before the finding row.
                rows_affected += TELNOROExecute("UPDATE TELNORO_RPT_TRX SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                rows_affected += TELNOROExecute("UPDATE TELNORO_FINDING SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND FINDING_ITEM_ID = @P1", datetime, id);

                // The finding's documents are loaded into a new manager, cleared with RemoveAll
                // and saved with the same datetime; their count joins the total.
                var manager = new DocumentManager();
                manager.Append(await DocumentManager.GetDocumentAsync(ReportFindingId, id));
                manager.RemoveAll();
                rows_affected += DocumentManager.Save(manager, datetime);

                return rows_affected;
            });
        }
    }
}
