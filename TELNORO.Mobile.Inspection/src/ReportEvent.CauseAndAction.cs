/*
 * Loads and saves the immediate causes, corrective actions and improvement actions attached to one
 * report, keyed by rpt_id. Immediate causes are item rows under a cause header of type 446. The
 * save method reads the current codes through GetImmediateCauseAsync, then inserts or removes
 * items until they match the requested set. Actions are loaded with a resolved user name and then
 * reverted, so on save only rows the caller has since edited pass the HasChanges filter. Saving an
 * action updates an existing row directly and sends a serialized ADD or EDIT record for every
 * changed row to usp_ser_desubilai.
 */
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static TELNORO.Mobile.Inspection.Models.REPORT_EVENT_INFO;

namespace TELNORO.Mobile.Inspection
{
    public partial class ReportEvent : Database
    {
        /// <summary>
        /// Get Immediate Cause.
        /// </summary>
        /// <param name="rpt_id"></param>
        public static Task<decimal[]> GetImmediateCauseAsync(string rpt_id)
        {
            // Only non-null codes from non-deleted items under non-deleted type-446 headers are
            // returned, so the array may be empty. The continuation reads Result, so a failed
            // query surfaces as an AggregateException when awaited.
            return Database.TELNOROQueryAsync<TELNORO_RPT_CAUSEITEM>
            (
                @"SELECT A.CAUSE_CODE FROM TELNORO_RPT_CAUSEITEM A
                INNER JOIN TELNORO_RPT_CAUSE B ON A.CAUSE_REC = B.REC_ID
                WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND A.CAUSE_CODE IS NOT NULL AND B.CAUSE_TYPE = 446 AND B.RPT_REC = @P0",
                new object[] { rpt_id })
                .ContinueWith(x => x.Result.ToArray(i => i.CAUSE_CODE.Value));
        }

        /// <summary>
        /// Execute Immediate Cause.
        /// </summary>
        /// <param name="rpt_id"></param>
        /// <param name="ids"></param>
        /// <param name="datetime"></param>
        public static Task<int> ExecuteImmediateCauseAsync(string rpt_id, decimal[] ids, DateTime datetime)
        {
            // Runs the whole sync on a thread-pool thread and returns the sum of the counts from
            // every insert and delete it issues.
            return Task.Run(async () =>
            {
                // This must stay equal to the CAUSE_TYPE filter in GetImmediateCauseAsync, which
                // supplies the saved codes compared below.
                var type = 446; //446 - Immediate Cause
                var rows_affected = 0;

                // Reuses the first non-deleted immediate cause header of the report. A new
                // header is created only when none exists, so every item below has a parent
                // CAUSE_REC.
                var cause_id = Database.TELNOROFirstOrDefault<TELNORO_RPT_CAUSE>("SELECT REC_ID FROM TELNORO_RPT_CAUSE WHERE REC_DELETED = 0 AND RPT_REC = @P0 AND CAUSE_TYPE = @P1 LIMIT 1", new object[] { rpt_id, type })?.REC_ID;
                if (cause_id == null)
                {
                    var i = new TELNORO_RPT_CAUSE
                    {
                        REC_ID = cause_id = Database.NewId(),
                        RPT_REC = rpt_id,
                        CAUSE_TYPE = type,
                        DESCRIPTION = null,
                        COMMENTS = null,

                        REC_REVDBID = AppSetting.DB_ID,
                        REC_REPLDATE = datetime,
                        REC_DELETED = 0,
                        REC_CREATOR = AppSetting.USER.USERID,
                        REC_CREDATE = datetime,
                        REC_REVISOR = AppSetting.USER.USERID,
                        REC_REVDATE = datetime
                    };

                    // The header insert counts toward rows_affected, so the result can be non-zero
                    // even when no item changes.
                    rows_affected += TELNOROExecute(Database.ScriptPrepare(i).ToInsertCommand());
                }

                // This is read after the header step and holds the codes already saved for the
                // report; each code's fate depends on whether it is in ids, here, or both.
                var v = await GetImmediateCauseAsync(rpt_id);
                // Walks the union of requested and saved codes, visiting each code once. Example:
                // ids {1, 2} and saved {2, 3} give 1, 2, 3. Code 1 is inserted, 2 is left as is,
                // and 3 is deleted. Duplicate codes in ids are collapsed by Distinct.
                foreach (var id in ids.Concat(v).Distinct())
                {
                    // The item is built for every code but is written only in the insert branch.
                    // In the delete branch it only supplies CAUSE_REC and CAUSE_CODE as
                    // parameters.
                    var i = new TELNORO_RPT_CAUSEITEM
                    {
                        REC_ID = Database.NewId(),
                        CAUSE_REC = cause_id,
                        CAUSE_CODE = id,

                        REC_REVDBID = AppSetting.DB_ID,
                        REC_REPLDATE = datetime,
                        REC_DELETED = 0,
                        REC_CREATOR = AppSetting.USER.USERID,
                        REC_CREDATE = datetime,
                        REC_REVISOR = AppSetting.USER.USERID,
                        REC_REVDATE = datetime
                    };

                    if (ids.Any(x => x == id) && !v.Any(x => x == id))
                    {
                        rows_affected += TELNOROExecute(Database.ScriptPrepare(i).ToInsertCommand());
                    }
                    else if (!ids.Any(x => x == id) && v.Any(x => x == id))
                    {
                        // Removes items with this code under the header found or created above,
                        // passing datetime to TELNORODelete.
                        rows_affected += TELNORODelete(datetime, "TELNORO_RPT_CAUSEITEM", "REC_DELETED = 0 AND CAUSE_REC = @P0 AND CAUSE_CODE = @P1", new object[] { i.CAUSE_REC, i.CAUSE_CODE });
                    }
                }

                return rows_affected;
            });
        }

        /// <summary>
        /// Get Corrective Action.
        /// </summary>
        /// <param name="rpt_id"></param>
        public static async Task<List<CORRECTIVE_ACTION_DETAIL>> GetCorrectiveActionAsync(string rpt_id)
        {
            // The subquery resolves the RESOURCES user id to a name from TELNORO_SEC_USER. It
            // yields null when no non-deleted user matches.
            var results = await Database.TELNOROQueryAsync<CORRECTIVE_ACTION_DETAIL>
            (
                @"SELECT REC_ID, ACTION_TAKEN, RESOURCES, START_DATE, END_DATE,
                (SELECT NAME FROM TELNORO_SEC_USER WHERE REC_DELETED = 0 AND USERID = RESOURCES LIMIT 1) AS RESOURCES_NAME
                FROM TELNORO_RPT_VSLACTION 
                WHERE REC_DELETED = 0 AND RPT_REC = @P0",
                new object[] { rpt_id });

            // Each row is reverted right after loading. ExecuteCorrectiveActionAsync later
            // processes only rows whose HasChanges() is true.
            results.ForEach(x => x.Revert());

            return results;
        }

        /// <summary>
        /// Execute Corrective Action.
        /// </summary>
        /// <param name="rpt_id"></param>
        /// <param name="collection"></param>
        /// <param name="datetime"></param>
        /// <param name="involve_car"></param>
        /// <param name="involve_obs"></param>
        public static Task<int> ExecuteCorrectiveActionAsync(string rpt_id, List<CORRECTIVE_ACTION_DETAIL> collection, DateTime datetime,
            decimal? involve_car = 0, decimal? involve_obs = 0)
        {
            #region Partial Methods

            async Task<int> Execute()
            {
                var rows_affected = 0;

                foreach (var i in collection.Where(x => x.HasChanges()))
                {
                    var m = new TELNORO_SYS_SF_RPTTYPE { IsNew = true };

                    // An empty REC_ID marks a new action. No row is written to
                    // TELNORO_RPT_VSLACTION here; only the ADD record passed to the procedure
                    // carries it.
                    if (string.IsNullOrEmpty(i.REC_ID))
                    {
                        // The new id is written back into the caller's object, so saving the same
                        // list again takes the EDIT path for this row.
                        i.REC_ID = NewId();

                        m.REC_ACTION = "ADD";
                        m.REC_DELETED = 0;
                        m.PTYPE_REC = rpt_id;
                        m.RPTTYPE_CODE = ((byte)EnumCategoryTypeInspection.VSL_CORRECTION).ToString();
                    }
                    else
                    {
                        m.REC_ACTION = "EDIT";
                        m.REC_DELETED = 0;
                        m.PTYPE_REC = rpt_id;
                        m.RPTTYPE_CODE = ((byte)EnumCategoryTypeInspection.VSL_CORRECTION).ToString();

                        // Parameters are bound by array index, so @P6 is i.REC_ID at index 6 even
                        // though it appears last in the SQL. Reordering the array shifts every
                        // placeholder.
                        rows_affected += TELNOROExecute
                        (
                            @"UPDATE TELNORO_RPT_VSLACTION SET ACTION_TAKEN = @P0, RESOURCES = @P1, START_DATE = @P2, END_DATE = @P3,
                            REC_REVISOR = @P4, REC_REVDATE = @P5, REC_REVDBID = @P7, REC_REPLDATE = @P8 " +
                            "WHERE REC_ID = @P6;",
                            new object[] { i.ACTION_TAKEN, i.RESOURCES, i.START_DATE, i.END_DATE, AppSetting.USER.USERID, datetime, i.REC_ID, AppSetting.DB_ID, datetime }
                        );
                    }

                    // Links the record to the action row, using the newly generated id for new
                    // rows.
                    m.PTYPE_REC_SPEC = i.REC_ID;
                    m.REC_REVDBID = AppSetting.DB_ID;
                    m.REC_REPLDATE = datetime;

                    // Each changed row is serialized as a one-element array after CleanUp for its
                    // category, and the returned count is added.
                    rows_affected += TELNOROExecute("exec usp_ser_desubilai @P0, @P1",
                        new object[] { Database.Serialize(new[] { m }.CleanUp(EnumCategoryTypeInspection.VSL_CORRECTION)), 1 });
                }

                return rows_affected;
            }

            #endregion

            // The report's involvement fields are updated after the actions, even when no action
            // changed; with the defaults both are set to 0. The task returns the sum of both
            // counts.
            return Task.Run(async () => { return (await Execute()) +
                    TELNOROExecute("UPDATE TELNORO_RPT_MAIN SET INVOLAUDIT_CAR = @P0, INVOLAUDIT_OBS = @P1 WHERE REC_ID = @P2", new object[] { involve_car, involve_obs, rpt_id }); });
        }

        /// <summary>
        /// Get Improvement Action.
        /// </summary>
        /// <param name="rpt_id"></param>
        public static async Task<List<IMPROVEMENT_ACTION_DETAIL>> GetImprovementActionAsync(string rpt_id)
        {
            // This follows the same pattern as the corrective query: USER_ID is resolved to
            // USER_NAME, which is null when no user matches.
            var results = await Database.TELNOROQueryAsync<IMPROVEMENT_ACTION_DETAIL>
            (
                @"SELECT REC_ID, DESCRIPTION, ACTION_CODE, USER_ID, START_DATE, END_DATE,
                (SELECT NAME FROM TELNORO_SEC_USER WHERE REC_DELETED = 0 AND USERID = USER_ID LIMIT 1) AS USER_NAME
                FROM TELNORO_RPT_MAINACTION 
                WHERE REC_DELETED = 0 AND RPT_REC = @P0",
                 new object[] { rpt_id });

            results.ForEach(x => x.Revert());

            return results;
        }

        /// <summary>
        /// Saves improvement actions like ExecuteCorrectiveActionAsync, using MAIN_IMPROVEMENT and
        /// TELNORO_RPT_MAINACTION, but it never touches TELNORO_RPT_MAIN.
        /// </summary>
        public static Task<int> ExecuteImprovementActionAsync(string rpt_id, List<IMPROVEMENT_ACTION_DETAIL> collection, DateTime datetime)
        {
            #region Partial Methods

            async Task<int> Execute()
            {
                var rows_affected = 0;

                foreach (var i in collection.Where(x => x.HasChanges()))
                {
                    var m = new TELNORO_SYS_SF_RPTTYPE { IsNew = true };

                    if (string.IsNullOrEmpty(i.REC_ID))
                    {
                        i.REC_ID = NewId();

                        m.REC_ACTION = "ADD";
                        m.REC_DELETED = 0;
                        m.PTYPE_REC = rpt_id;
                        m.RPTTYPE_CODE = ((byte)EnumCategoryTypeInspection.MAIN_IMPROVEMENT).ToString();
                    }
                    else
                    {
                        m.REC_ACTION = "EDIT";
                        m.REC_DELETED = 0;
                        m.PTYPE_REC = rpt_id;
                        m.RPTTYPE_CODE = ((byte)EnumCategoryTypeInspection.MAIN_IMPROVEMENT).ToString();

                        // Here @P7 is i.REC_ID at index 7, because placeholders follow array
                        // positions, not their order in the SQL.
                        rows_affected += TELNOROExecute
                        (
                            @"UPDATE TELNORO_RPT_MAINACTION SET DESCRIPTION = @P0, ACTION_CODE = @P1, USER_ID = @P2, START_DATE = @P3, END_DATE = @P4,
                            REC_REVISOR = @P5, REC_REVDATE = @P6, REC_REVDBID = @P8, REC_REPLDATE = @P9 " +
                            "WHERE REC_ID = @P7;",
                            new object[] { i.DESCRIPTION, i.ACTION_CODE, i.USER_ID, i.START_DATE, i.END_DATE, AppSetting.USER.USERID, datetime, i.REC_ID, AppSetting.DB_ID, datetime }
                        );
                    }

                    m.PTYPE_REC_SPEC = i.REC_ID;
                    m.REC_REVDBID = AppSetting.DB_ID;
                    m.REC_REPLDATE = datetime;

                    rows_affected += TELNOROExecute("exec usp_ser_desubilai @P0, @P1",
                        new object[] { Database.Serialize(new[] { m }.CleanUp(EnumCategoryTypeInspection.MAIN_IMPROVEMENT)), 1 });
                }

                return rows_affected;
            }

            #endregion

            // Execute runs on a thread-pool thread, and the task's result is its summed count of
            // updates and procedure calls.
            return Task.Run(Execute);
        }
    }
}
