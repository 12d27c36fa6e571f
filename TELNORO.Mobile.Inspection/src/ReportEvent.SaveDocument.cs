/*
 * Saves an event report and its related data, creating it when `id` is null and updating it
 * otherwise. The main report row is inserted or updated based on `id` alone. The detail, event and
 * transaction rows are each upserted by checking for a non-deleted row with the same `RPT_REC`.
 * After those writes it records creation history for new reports, then saves immediate causes,
 * corrective actions and attached documents. Finally it fills the caller's `info` object in place.
 */
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;

namespace TELNORO.Mobile.Inspection
{
    public partial class ReportEvent : Database
    {
        public static async System.Threading.Tasks.Task<int> SaveDocumentAsync(string id, TELNORO_RPT_MAIN TELNORO_RPT_MAIN, TELNORO_RPT_EVENTDETAIL TELNORO_RPT_EVENTDETAIL, TELNORO_RPT_EVENT TELNORO_RPT_EVENT, TELNORO_RPT_CARNC TELNORO_RPT_CARNC, TELNORO_RPT_VSLACTION TELNORO_RPT_VSLACTION, TELNORO_RPT_TRX TELNORO_RPT_TRX, System.DateTime datetime, REPORT_AI_NA_DETAIL report, REPORT_EVENT_INFO info)
        {
            #region RPT
            // Each write adds its return value here, so the result is their sum. For example, if
            // the four table writes each return 1 and every other call returns 0, the method
            // returns 4.
            int output = 0;
            if (id == null)
            {
                output += Database.TELNOROExecute(Database.ScriptPrepare(TELNORO_RPT_MAIN).ToInsertCommand());
            }
            else
            {
                // Only the listed columns are written on update, so any column left out of this
                // array keeps its stored value.
                output += Database.TELNOROExecute(Database.ScriptPrepare(TELNORO_RPT_MAIN).Select(x => new object[]
                {
                    x.REC_ID,
                    x.DESCRIPTION,
                    x.RESPONSIBLE,
                    x.RPT_EVENTDATE,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE,
                }).ToUpdateCommand());
            }

            // Soft-deleted rows (`REC_DELETED` not 0) are ignored, so a detail that exists only as
            // a deleted row gets a fresh insert rather than an update.
            if (Utilities.Database.TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_EVENTDETAIL WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", TELNORO_RPT_EVENTDETAIL.RPT_REC) == null)
            {
                output += Database.TELNOROExecute(Database.ScriptPrepare(TELNORO_RPT_EVENTDETAIL).ToInsertCommand());
            }
            else
            {
                // The update is keyed on `RPT_REC` because that is the column the existence check
                // above matched on.
                output += Database.TELNOROExecute(Database.ScriptPrepare(TELNORO_RPT_EVENTDETAIL).SetPK(x => x.RPT_REC).Select(x => new object[]
                {
                    x.RPT_REC,
                    x.DESCRIPTION,
                    x.EVENT_DATE,
                    x.LOCAL_TIME,
                    x.LOC_ONBOARD,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE,
                }).ToUpdateCommand());
            }

            // Same upsert pattern as the detail row; only the event code and revision fields
            // change on update.
            if (Utilities.Database.TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_EVENT WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", TELNORO_RPT_EVENT.RPT_REC) == null)
            {
                output += Database.TELNOROExecute(Database.ScriptPrepare(TELNORO_RPT_EVENT).ToInsertCommand());
            }
            else
            {
                output += Database.TELNOROExecute(Database.ScriptPrepare(TELNORO_RPT_EVENT).SetPK(x => x.RPT_REC).Select(x => new object[]
                {
                    x.RPT_REC,
                    x.EVENT_CODE,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE,
                }).ToUpdateCommand());
            }

            // Same upsert pattern again; on update only `LOC_ID` and the revision fields are
            // written.
            if (Utilities.Database.TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_TRX WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", TELNORO_RPT_TRX.RPT_REC) == null)
            {
                output += Database.TELNOROExecute(Database.ScriptPrepare(TELNORO_RPT_TRX).ToInsertCommand());
            }
            else
            {
                output += Database.TELNOROExecute(Database.ScriptPrepare(TELNORO_RPT_TRX).SetPK(x => x.RPT_REC).Select(x => new object[]
                {
                    x.RPT_REC,
                    x.LOC_ID,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE,
                }).ToUpdateCommand());
            }

            // Creation history is logged only for new reports; an update adds no history entry
            // here.
            if (id == null)
            {
                output += Report.InsertReportHistory(TELNORO_RPT_MAIN.REC_ID, "CREATED", datetime);
            }

            #endregion

            #region Execute Immediate Cause

            // A null cause array is replaced with an empty one, so the helper always receives a
            // collection.
            output += await ReportEvent.ExecuteImmediateCauseAsync(TELNORO_RPT_MAIN.REC_ID, report.INPUT_IMMEDIATE_CAUSE ?? new decimal[0], datetime);

            #endregion

            #region Execute Corrective Action

            // A null action list becomes an empty list for the same reason as the causes above.
            output += await ReportEvent.ExecuteCorrectiveActionAsync(TELNORO_RPT_MAIN.REC_ID, report.INPUT_CORRECTIVE_ACTION ?? new System.Collections.Generic.List<CORRECTIVE_ACTION_DETAIL>(), datetime, 0, 0);

            #endregion

            #region Document
            // The assignment stores the main record id on `report.RPT_REC` and passes that same
            // value to `SetItemId`.
            report.DOCUMENT_MANAGER.SetItemId(report.RPT_REC = TELNORO_RPT_MAIN.REC_ID);
            report.DOCUMENT_MANAGER.SetCategoryId(ReportEventId);
            // Commit runs after the item and category ids are set and before the manager is saved.
            report.Commit();
            output += DocumentManager.Save(report.DOCUMENT_MANAGER, datetime);
            #endregion

            #region Revision And Update EventReport
            // `info` is changed in place for the caller, linking it to the saved report and its
            // documents.
            info.RPT_REC = TELNORO_RPT_MAIN.REC_ID;
            info.RPT_CATEGORY_ID = ReportEventId;
            info.CATEGORY_ID = report.CATEGORY_ID;
            info.TITLE = TELNORO_RPT_MAIN.DESCRIPTION;
            info.DESCRIPTION = TELNORO_RPT_EVENTDETAIL.DESCRIPTION;
            info.DOCUMENT_MANAGER = report.DOCUMENT_MANAGER;

            // Creator name and creation date are set only for new reports, so an edit keeps
            // whatever `info` already holds.
            if (id == null)
            {
                info.REC_CREATOR_NAME = TELNORO.Mobile.Inspection.AppSetting.USER.NAME;
                info.REC_CREDATE = datetime;
            }
            #endregion

            return output;
        }
    }
}
