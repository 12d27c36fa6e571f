/*
 * Saves a nonconformity event report across six tables, then records history, immediate causes and
 * attached documents, and fills the report's info object. A null id means a new report: the main
 * row is inserted and a CREATED history entry is added. Otherwise the main row is updated. Each
 * child table is upserted by looking for a row with the same RPT_REC and REC_DELETED = 0, then
 * choosing an insert or an update. The vessel-action row takes its RPT_REC from the CARNC step, so
 * that step must run first.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using TELNORO.Common.Encryption;
using TELNORO.Common.Utilities;
using TELNORO.Mobile.Inspection.Models;

namespace TELNORO.Mobile.Inspection
{
    public partial class ReportEvent : Utilities.Database
    {
        /// <summary>
        /// The datetime argument is the single timestamp passed to the history, immediate-cause and
        /// document-save calls and used as the creation date.
        /// </summary>
        public async Task<int> UpdateReportOnly(string id, Models.TELNORO_RPT_MAIN TELNORO_RPT_MAIN, Models.TELNORO_RPT_EVENTDETAIL TELNORO_RPT_EVENTDETAIL, Models.TELNORO_RPT_EVENT TELNORO_RPT_EVENT, Models.TELNORO_RPT_CARNC TELNORO_RPT_CARNC, Models.TELNORO_RPT_VSLACTION TELNORO_RPT_VSLACTION, Models.TELNORO_RPT_TRX TELNORO_RPT_TRX, DateTime datetime, Models.REPORT_NC_DETAIL report)
        {
            Models.REPORT_EVENT_INFO info = report.INFO;
            // Sums the integer results of every execute, history, cause and document-save call
            // below. That sum is the method's return value.
            int i = 0;

            if (id == null)
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_MAIN>(TELNORO_RPT_MAIN).ToInsertCommand());
            }
            else
            {
                // The Select list limits which columns are written on update, so main-row columns
                // not listed keep their stored values.
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_MAIN>(TELNORO_RPT_MAIN).Select(x => new object[]
                {
                    x.REC_ID,
                    x.DESCRIPTION,
                    x.NONCONFORMITY_CODE,
                    x.RESPONSIBLE,
                    x.RPT_EVENTDATE,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE
                }).ToUpdateCommand());
            }

            // The check skips soft-deleted rows, so a detail row with REC_DELETED = 1 leads to a
            // fresh insert instead of an update.
            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_EVENTDETAIL WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", new object[] { TELNORO_RPT_EVENTDETAIL.RPT_REC }) == null)
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_EVENTDETAIL>(TELNORO_RPT_EVENTDETAIL).ToInsertCommand());
            }
            else
            {
                // SetPK makes the update match on RPT_REC, the same column the existence check
                // used.
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_EVENTDETAIL>(TELNORO_RPT_EVENTDETAIL).SetPK(x => x.RPT_REC).Select(x => new object[]
                {
                    x.RPT_REC,
                    x.DESCRIPTION,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE
                }).ToUpdateCommand());
            }

            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_EVENT WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", new object[] { TELNORO_RPT_EVENT.RPT_REC }) == null)
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_EVENT>(TELNORO_RPT_EVENT).ToInsertCommand());
            }
            else
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_EVENT>(TELNORO_RPT_EVENT).SetPK(x => x.RPT_REC).Select(x => new object[]
                {
                    x.RPT_REC,
                    x.EVENT_CODE,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE
                }).ToUpdateCommand());
            }

            // Reads REC_ID rather than a constant so the vessel action below can be linked to the
            // CARNC row already stored.
            Models.TELNORO_RPT_CARNC existingCarnc = TELNOROFirstOrDefault<Models.TELNORO_RPT_CARNC>("SELECT REC_ID FROM TELNORO_RPT_CARNC WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", new object[] { TELNORO_RPT_CARNC.RPT_REC });
            if (existingCarnc == null)
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_CARNC>(TELNORO_RPT_CARNC).ToInsertCommand());
            }
            else
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_CARNC>(TELNORO_RPT_CARNC).SetPK(x => x.RPT_REC).Select(x => new object[]
                {
                    x.RPT_REC,
                    x.DESCRIPTION,
                    x.CATEGORY,
                    x.STATUS_CODE,
                    x.VSL_OFF_SPECIFIC,
                    x.ISSUED_DATE,
                    x.COMPLETION_DUE_DATE,
                    x.RESOURCES,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE
                }).ToUpdateCommand());
            }

            // A stored CARNC REC_ID takes priority over the incoming model's REC_ID. For example,
            // if a live CARNC row has REC_ID 17 and the model holds 42, the vessel action is keyed
            // on 17. With no stored row it gets 42, the id of the row just inserted.
            TELNORO_RPT_VSLACTION.RPT_REC = existingCarnc?.REC_ID ?? TELNORO_RPT_CARNC.REC_ID;
            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_VSLACTION WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", new object[] { TELNORO_RPT_VSLACTION.RPT_REC }) == null)
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_VSLACTION>(TELNORO_RPT_VSLACTION).ToInsertCommand());
            }
            else
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_VSLACTION>(TELNORO_RPT_VSLACTION).SetPK(x => x.RPT_REC).Select(x => new object[]
                {
                    x.RPT_REC,
                    x.ACTION_TAKEN,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE
                }).ToUpdateCommand());
            }

            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_TRX WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", new object[] { TELNORO_RPT_TRX.RPT_REC }) == null)
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_TRX>(TELNORO_RPT_TRX).ToInsertCommand());
            }
            else
            {
                i += TELNOROExecute(ScriptPrepare<Models.TELNORO_RPT_TRX>(TELNORO_RPT_TRX).SetPK(x => x.RPT_REC).Select(x => new object[]
                {
                    x.RPT_REC,
                    x.LOC_ID,
                    x.REC_REVISOR,
                    x.REC_REVDATE,
                    x.REC_REPLDATE
                }).ToUpdateCommand());
            }

            if (id == null)
            {
                // History is written only on creation, so updates add no history entry here.
                i += Report.InsertReportHistory(TELNORO_RPT_MAIN.REC_ID, "CREATED", datetime);
            }
            // A null cause list becomes an empty array, so the cause call still runs with no
            // items.
            i += await ExecuteImmediateCauseAsync(TELNORO_RPT_MAIN.REC_ID, report.INPUT_IMMEDIATE_CAUSE ?? new decimal[0], datetime);

            // The assignment sets report.RPT_REC and hands the same main id to the document
            // manager. This has to happen before Commit and Save so documents attach to this
            // report.
            report.DOCUMENT_MANAGER.SetItemId(report.RPT_REC = TELNORO_RPT_MAIN.REC_ID);
            report.DOCUMENT_MANAGER.SetCategoryId(ReportEventId);
            report.Commit();

            // Runs after Commit, and its result is added to the total like the table writes.
            i += DocumentManager.Save(report.DOCUMENT_MANAGER, datetime);

            // Copies ids and texts from the saved rows into the info object so it reflects what
            // was just written.
            info.RPT_REC = TELNORO_RPT_MAIN.REC_ID;
            info.RPT_CATEGORY_ID = ReportEventId;
            info.CATEGORY_ID = ReportNCId;
            info.TITLE = TELNORO_RPT_MAIN.DESCRIPTION;
            info.DESCRIPTION = TELNORO_RPT_EVENTDETAIL.DESCRIPTION;
            info.DOCUMENT_MANAGER = report.DOCUMENT_MANAGER;

            if (id == null)
            {
                // Creator name and date are filled only for new reports. An update leaves whatever
                // the info object already held.
                info.REC_CREATOR_NAME = AppSetting.USER.NAME;
                info.REC_CREDATE = datetime;
            }

            return i;
        }
    }
}
