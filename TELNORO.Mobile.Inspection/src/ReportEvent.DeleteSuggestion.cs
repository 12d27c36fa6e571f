/*
 * Soft-deletes a whole report that DeleteSFIReportAsync receives by id: its main actions,
 * suggestion remarks, suggestions, done-by info, link rows and the main row, then its documents.
 * Each update sets REC_DELETED = -1 and stamps the given datetime on live rows only. The returned
 * count sums the rows touched.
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
        public static Task<int> DeleteSFIReportAsync(string id, DateTime datetime)
        {
            return Task.Run(async () =>
            {
                int rows_affected = 0;

                rows_affected += TELNOROExecute("UPDATE TELNORO_RPT_MAINACTION SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                // Remarks are reached only through live suggestions of this report (B.REC_DELETED
                // = 0). This step therefore has to run before the suggestions are marked below, or
                // it would find none.
                rows_affected += TELNOROExecute("UPDATE TELNORO_RPT_SUGGESTION_REMARK SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0\n                    WHERE REC_ID IN (SELECT A.REC_ID FROM TELNORO_RPT_SUGGESTION_REMARK A\n                    INNER JOIN TELNORO_RPT_SUGGESTION B ON A.SUGGEST_REC = B.REC_ID\n                    WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.RPT_REC = @P1)", datetime, id);
                rows_affected += TELNOROExecute("UPDATE TELNORO_RPT_SUGGESTION SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                rows_affected += TELNOROExecute("UPDATE TELNORO_RPT_DONEBY_INFO SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                rows_affected += TELNOROExecute("UPDATE TELNORO_RPT_TRX SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);
                // The main row is matched by its own REC_ID, not RPT_REC, and is marked last.
                rows_affected += TELNOROExecute("UPDATE TELNORO_RPT_MAIN SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND REC_ID = @P1", datetime, id);

                // The report's documents are loaded under ReportEventId, cleared with RemoveAll
                // and saved; Save's count is added.
                var manager = new DocumentManager();
                manager.Append(await DocumentManager.GetDocumentAsync(ReportEventId, id));
                manager.RemoveAll();
                rows_affected += DocumentManager.Save(manager, datetime);

                return rows_affected;
            });
        }
    }
}
