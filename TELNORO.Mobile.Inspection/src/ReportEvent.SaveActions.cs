/*
 * Saves a report's edits: two SaveAsync overloads reconcile stored action rows against an
 * in-memory collection, and Save writes a finding, its report transaction row and its documents.
 * The action overloads first delete stored rows whose REC_ID is no longer in the collection, then
 * insert or update each changed item, write the id back and commit the item. Every method adds up
 * the values returned by TELNOROExecute, TELNORODelete and DocumentManager.Save into one Int32
 * result. Save also fills the passed info object from the saved finding.
 */
using TELNORO.Common.Utilities.Service;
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
        #region [Save]

        /// <summary>
        /// involve_car and involve_obs are applied to every inserted row, and datetime stamps all
        /// created, revised and replicated dates in one call.
        /// </summary>
        public async Task<int> SaveAsync(string rpt_id, List<CORRECTIVE_ACTION_DETAIL> collection, decimal? involve_car, decimal? involve_obs, DateTime datetime)
        {
            Int32 result = 0;

            // Rows are matched by REC_ID. For example, stored A, B, C against a collection of A, C
            // and a new item sends only B to TELNORODelete. New items have a null REC_ID, so they
            // never match a stored row.
            foreach (var item in await GetCorrectiveActionAsync(rpt_id))
            {
                if (!collection.Any(x => x.REC_ID == item.REC_ID))
                {
                    result += TELNORODelete(datetime, "TELNORO_RPT_VSLACTION", "REC_DELETED = 0 AND REC_ID = @P0", item.REC_ID);
                }
            }

            // Items whose HasChanges() is false are not written, so an unchanged item costs no
            // command.
            foreach (var item in collection.Where(x => x.HasChanges()))
            {
                // Creator fields are filled here for both paths, but only the insert path uses
                // them.
                var data = new TELNORO_RPT_VSLACTION
                {
                    REC_ID = item.REC_ID ?? Database.NewId(),
                    RPT_REC = rpt_id,
                    ACTION_TAKEN = item.INPUT_ACTION_TAKEN?.Replace("\n", "\r\n"),
                    INVOLVE_CAR = involve_car,
                    INVOLVE_OBSERVATION = involve_obs,
                    RESOURCES = item.INPUT_RESOURCES,
                    START_DATE = item.INPUT_START_DATE,
                    END_DATE = item.INPUT_END_DATE,
                    COMPLETED = default(decimal),
                    REC_REVDBID = AppSetting.DB_ID,
                    REC_REPLDATE = datetime,
                    REC_DELETED = default(decimal),
                    REC_CREATOR = AppSetting.USER.USERID,
                    REC_CREDATE = datetime,
                    REC_REVISOR = AppSetting.USER.USERID,
                    REC_REVDATE = datetime,
                };
                // The branch tests the item's own REC_ID, not data.REC_ID, which the fallback to
                // Database.NewId() has already made non-null.
                if (item.REC_ID == null)
                {
                    result += TELNOROExecute(ScriptPrepare(data).ToInsertCommand());
                }
                else
                {
                    // INVOLVE_CAR, INVOLVE_OBSERVATION, COMPLETED and the creator fields are not
                    // among the selected columns.
                    result += TELNOROExecute(ScriptPrepare(data).Select(x => new object[]
                    {
                        x.REC_ID,
                        x.ACTION_TAKEN,
                        x.RESOURCES,
                        x.START_DATE,
                        x.END_DATE,
                        x.REC_REVISOR,
                        x.REC_REVDATE,
                        x.REC_REPLDATE,
                    }).ToUpdateCommand());
                }
                // Writing the new id back makes a second save of the same collection take the
                // update path instead of inserting a duplicate. Commit follows it, so the item no
                // longer reports changes.
                item.REC_ID = data.REC_ID;
                item.Commit();
            }

            return result;
        }

        /// <summary>
        /// Follows the same delete-then-upsert pattern for improvement actions. Here INVOLVE_CAR is
        /// always zero and DESCRIPTION is stored without line-ending conversion.
        /// </summary>
        public async Task<int> SaveAsync(string rpt_id, List<IMPROVEMENT_ACTION_DETAIL> collection, DateTime datetime)
        {
            Int32 result = 0;

            foreach (var item in await GetImprovementActionAsync(rpt_id))
            {
                if (!collection.Any(x => x.REC_ID == item.REC_ID))
                {
                    result += TELNORODelete(datetime, "TELNORO_RPT_MAINACTION", "REC_DELETED = 0 AND REC_ID = @P0", item.REC_ID);
                }
            }

            foreach (var item in collection.Where(x => x.HasChanges()))
            {
                var data = new TELNORO_RPT_MAINACTION
                {
                    REC_ID = item.REC_ID ?? Database.NewId(),
                    RPT_REC = rpt_id,
                    INVOLVE_CAR = default(decimal),
                    DESCRIPTION = item.INPUT_DESCRIPTION,
                    ACTION_CODE = item.INPUT_ACTION_CODE,
                    USER_ID = item.INPUT_USER_ID,
                    START_DATE = item.INPUT_START_DATE,
                    END_DATE = item.INPUT_END_DATE,
                    REC_REVDBID = AppSetting.DB_ID,
                    REC_REPLDATE = datetime,
                    REC_DELETED = default(decimal),
                    REC_CREATOR = AppSetting.USER.USERID,
                    REC_CREDATE = datetime,
                    REC_REVISOR = AppSetting.USER.USERID,
                    REC_REVDATE = datetime,
                };
                if (item.REC_ID == null)
                {
                    result += TELNOROExecute(ScriptPrepare(data).ToInsertCommand());
                }
                else
                {
                    result += TELNOROExecute(ScriptPrepare(data).Select(x => new object[]
                    {
                        x.REC_ID,
                        x.DESCRIPTION,
                        x.ACTION_CODE,
                        x.USER_ID,
                        x.START_DATE,
                        x.END_DATE,
                        x.REC_REVISOR,
                        x.REC_REVDATE,
                        x.REC_REPLDATE,
                    }).ToUpdateCommand());
                }
                item.REC_ID = data.REC_ID;
                item.Commit();
            }

            return result;
        }

        /// <summary>
        /// A null id means the finding is new and is inserted. Any other value updates its
        /// description.
        /// </summary>
        public Int32 Save(string id, REPORT_FINDING_DETAIL report, TELNORO_FINDING TELNORO_FINDING, TELNORO_RPT_TRX TELNORO_RPT_TRX, REPORT_EVENT_INFO info, DateTime datetime)
        {
            Int32 result = 0;

            if (id == null)
            {
                result += TELNOROExecute(ScriptPrepare(TELNORO_FINDING).ToInsertCommand());
            }
            else
            {
                result += TELNOROExecute(ScriptPrepare(TELNORO_FINDING)
                                     .Select(x => new object[]
                                     {
                                         x.FINDING_ITEM_ID,
                                         x.DESCRIPTION,
                                         x.REC_REVISOR,
                                         x.REC_REVDATE,
                                         x.REC_REPLDATE, })
                                     .ToUpdateCommand());
            }

            // The transaction row is looked up by RPT_REC rather than by id, so it is inserted
            // only when no undeleted row exists for that report. SetPK below makes RPT_REC the key
            // for the update.
            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_TRX WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", TELNORO_RPT_TRX.RPT_REC) == null)
            {
                result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX).ToInsertCommand());
            }
            else
            {
                result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX)
                                     .SetPK(x => x.RPT_REC)
                                     .Select(x => new object[]
                                     {
                                         x.RPT_REC,
                                         x.LOC_ID,
                                         x.REC_REVISOR,
                                         x.REC_REVDATE,
                                         x.REC_REPLDATE, })
                                     .ToUpdateCommand());
            }

            // The assignment sets report.RPT_REC and passes the same finding id to SetItemId, so
            // the documents are tied to the finding under ReportFindingId before
            // DocumentManager.Save runs.
            report.DOCUMENT_MANAGER.SetItemId(report.RPT_REC = TELNORO_FINDING.FINDING_ITEM_ID);
            report.DOCUMENT_MANAGER.SetCategoryId(ReportFindingId);
            report.Commit();
            result += DocumentManager.Save(report.DOCUMENT_MANAGER, datetime);

            // info is rebuilt from the saved finding and shares the same DOCUMENT_MANAGER instance
            // as report.
            info.RPT_REC = TELNORO_FINDING.FINDING_ITEM_ID;
            info.RPT_CATEGORY_ID = ReportFindingId;
            info.CATEGORY_ID = ReportFindingId;
            info.TITLE = null;
            info.DESCRIPTION = TELNORO_FINDING.DESCRIPTION;
            info.DOCUMENT_MANAGER = report.DOCUMENT_MANAGER;
            // Creator name and date are set only for a new finding, so an edit keeps the values
            // info already holds.
            if (id == null)
            {
                info.REC_CREATOR_NAME = AppSetting.USER.NAME;
                info.REC_CREDATE = datetime;
            }
            return result;
        }
        #endregion
    }
}
