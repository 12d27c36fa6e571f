/*
 * Builds and writes two kinds of report, the non-conformity report and the one whose type row
 * carries the SFI abbreviation, as rows in several tables linked by the main row's REC_ID. It also
 * soft-deletes a non-conformity report, reads a list of suggestion codes and loads an SFI report
 * for editing. Each save method first checks HasChanges, then builds every row object on the
 * caller's thread, then inserts or hands off to the save pieces inside Task.Run. The RPT_REC of
 * the incoming report picks the path: null inserts new rows, a value edits that report. Every row
 * written in one call shares the same datetime, AppSetting.DB_ID and current user as its audit
 * stamps.
 */
using TELNORO.Common.Utilities.Extension;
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
        /// Saves a non-conformity report as six linked rows and returns the sum of rows affected by
        /// the save. The rows are built here and written on a worker thread.
        /// </summary>
        public static Task<int> ExecuteNonConformityReportAsync(REPORT_EVENT_INFO info, REPORT_NC_DETAIL report, DateTime datetime)
        {
            // NUM_ENTITY feeds both the CARNC SEQ_NUMBER and the VSLACTION INVOLVE_CAR, so
            // changing it changes both columns together.
            const int ITEM_CODE = 23; //Non Conformity Report
            const int NUM_ENTITY = 1;

            // With no changes the method returns a finished task holding 0. No row objects are
            // built, no worker thread starts, report.INFO is not set and info is left untouched.
            if (!report.HasChanges())
                return Task.FromResult(0);

            // A null RPT_REC means the report has never been saved and sends the work down the
            // insert path. A value is reused as the main REC_ID, so an edit keeps the same key
            // that every child row points to.
            var id = report.RPT_REC;

            // Most flag columns are fixed at 0. Only the title, responsible, event date and
            // non-conformity code come from the input. INITIATOR_NAME is the user name limited
            // with Truncate(50), while info later receives the full NAME.
            var TELNORO_RPT_MAIN = new TELNORO_RPT_MAIN
            {
                REC_ID = id ?? NewId(),
                ITEM_CODE = ITEM_CODE,
                DESCRIPTION = report.INPUT_TITLE,
                STATUS_CODE = "1", // OPEN: status is open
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
                NONCONFORMITY_CODE = report.INPUT_NONCONFORMITY_CODE,
                INVOLVE_PNI = 0,
                PNI_CODE = null,
                INVOLVE_MASTER = 0,
                VSL_FOLLOWUP = 0,
                OFF_FOLLOWUP = 0,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };
            // The description has each "\n" replaced by "\r\n", and a null description stays null
            // through the ?. operator. GMT and LOCATION get the fixed strings "<None>" and "In
            // Port", and the many location, risk and environment columns are written as null or 0.
            var TELNORO_RPT_EVENTDETAIL = new TELNORO_RPT_EVENTDETAIL
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_RPT_MAIN.REC_ID,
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
                LOC_ONBOARD = null,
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
                REC_REVDATE = datetime
            };
            // The event-code row holds a single EVENT_CODE from the input and links to the main
            // row through RPT_REC.
            var TELNORO_RPT_EVENT = new TELNORO_RPT_EVENT
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_RPT_MAIN.REC_ID,
                EVENT_CODE = report.INPUT_EVENT_CODE,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };
            // STATUS_CODE depends on the due date compared with datetime. A due date one day after
            // datetime gives "4". A due date equal to datetime, earlier than it, or null gives
            // "10". Only this copy of the description is limited to 3000 characters. Because ?.
            // short-circuits the whole chain, a null description skips both Replace and Truncate
            // and stays null.
            var TELNORO_RPT_CARNC = new TELNORO_RPT_CARNC
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_RPT_MAIN.REC_ID,
                SEQ_NUMBER = NUM_ENTITY,
                DESCRIPTION = report.INPUT_DESCRIPTION?.Replace("\n", "\r\n").Truncate(3000),
                CATEGORY = report.INPUT_CATEGORY,
                STATUS_CODE = (report.INPUT_DUE_DATE.HasValue && report.INPUT_DUE_DATE.Value > datetime) ? "4" : "10",
                ISSUED_DATE = report.INPUT_ISSUED_DATE,
                COMPLETION_DUE_DATE = report.INPUT_DUE_DATE,
                VSL_OFF_SPECIFIC = report.INPUT_VSL_OFF_SPECIFIC,
                ISACTION_REQUIRE = 0,
                RESOURCES = report.INPUT_RESOURCES,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };
            // This action row hangs off the CARNC row, not the main row. Its RPT_REC holds
            // TELNORO_RPT_CARNC.REC_ID, and the delete below finds it by joining through CARNC.
            var TELNORO_RPT_VSLACTION = new TELNORO_RPT_VSLACTION
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_RPT_CARNC.REC_ID,
                ACTION_TAKEN = report.INPUT_ACTION_TAKEN?.Replace("\n", "\r\n"),
                INVOLVE_CAR = NUM_ENTITY,
                INVOLVE_OBSERVATION = 0,
                COMPLETED = 0,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };
            // LOC_ID is the input location converted with ToString, and a null location stays
            // null. RPT_CATEGORY_ID and CATEGORY_ID come from ReportEventId and ReportNCId.
            var TELNORO_RPT_TRX = new TELNORO_RPT_TRX
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_RPT_MAIN.REC_ID,
                RPT_CATEGORY_ID = ReportEventId,
                CATEGORY_ID = ReportNCId,
                LOC_ID = report.INPUT_LOC_ID?.ToString(),
                TRANSFERRED = 0,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };

            // An edited report is written by the save piece (8's UpdateReportOnly). A new one's rows
            // are inserted here, main row first, so every child's RPT_REC already has its parent
            // when the child is written; then its history, and through the save piece its
            // immediate causes, documents and the summary in info. The statements are separate, so
            // a failure part way leaves the earlier rows in place.
            report.INFO = info;

            // The synchronous TELNOROExecute calls run on a pool thread. An exception thrown by
            // any of them is captured in the returned task and surfaces when the caller awaits it.
            return Task.Run(async () =>
            {
                int result = 0;

                // On the edit path the result is only what UpdateReportOnly reports. No history
                // row is added, and the creator fields in info are not touched.
                if (id != null)
                    return await new ReportEvent().UpdateReportOnly(id, TELNORO_RPT_MAIN, TELNORO_RPT_EVENTDETAIL, TELNORO_RPT_EVENT, TELNORO_RPT_CARNC, TELNORO_RPT_VSLACTION, TELNORO_RPT_TRX, datetime, report);

                // Each @name in VALUES matches a property of the same name on the row object
                // passed last. Adding a column therefore needs the column list, the VALUES list
                // and the object initializer to change together.
                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_MAIN (REC_ID, ITEM_CODE, DESCRIPTION, STATUS_CODE, VESSEL_ID, ORIGINAL, CONFIDENTIAL,   
                        ETM, RESPONSIBLE, INVOLVE_CREW, INVOLVE_PERSONNEL, INVOLVE_PASSENGER, INVOLVE_VSLDAMAGE, INVOLVE_CARGODAMAGE, INVOLVE_THIRDPARTY,   
                        INVOLVE_ENVDAMAGE, INVOLVE_COMMERCIAL, RPT_EVENTDATE, READY_CLOSE, REASSESSMENT_PERIOD, INITIATOR_NAME, INVOLVE_EXTENSION, INVOLVE_INTERNAL,   
                        INVOLVE_EXTERNAL, NONCONFORMITY_CODE, INVOLVE_PNI, PNI_CODE, INVOLVE_MASTER, VSL_FOLLOWUP, OFF_FOLLOWUP, REC_REVDBID,   
                        REC_REPLDATE, REC_DELETED, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES   
                        (@REC_ID, @ITEM_CODE, @DESCRIPTION, @STATUS_CODE, @VESSEL_ID, @ORIGINAL, @CONFIDENTIAL, @ETM, @RESPONSIBLE, @INVOLVE_CREW, @INVOLVE_PERSONNEL,   
                        @INVOLVE_PASSENGER, @INVOLVE_VSLDAMAGE, @INVOLVE_CARGODAMAGE, @INVOLVE_THIRDPARTY, @INVOLVE_ENVDAMAGE, @INVOLVE_COMMERCIAL,   
                        @RPT_EVENTDATE, @READY_CLOSE, @REASSESSMENT_PERIOD, @INITIATOR_NAME, @INVOLVE_EXTENSION, @INVOLVE_INTERNAL, @INVOLVE_EXTERNAL,   
                        @NONCONFORMITY_CODE, @INVOLVE_PNI, @PNI_CODE, @INVOLVE_MASTER, @VSL_FOLLOWUP, @OFF_FOLLOWUP, @REC_REVDBID, @REC_REPLDATE, @REC_DELETED,   
                        @REC_CREATOR, @REC_CREDATE, @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_MAIN);

                // This statement reads RPT_REC from the row object, which holds the main REC_ID.
                // The main insert just above must already have run for this child to find its
                // parent.
                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_EVENTDETAIL (REC_ID, RPT_REC, DESCRIPTION, EVENT_DATE, LOCAL_TIME, GMT, MEDIA_COVERAGE, LOC_GEOGRAPHICAL, RISK_PROBABILITY_BAK,   
                        RISK_PERSONNEL, RISK_ENVIRONMENT, RISK_PROPERTY, RISK_SERVICELOSS, LOC_ONBOARD, LOC_COMMENTS, OP_PERSONNEL_ACTIVITY, OP_VESSEL_OPERATION,   
                        OP_LOAD_CONDITION, OP_COMMENTS, ENV_WIND_FORCE, ENV_WIND_DIRECTION, ENV_VISIBILITY, ENV_WEATHER, ENV_SEA, ENV_SEA_DIRECTION, ENV_CURRENT,   
                        ENV_CURRENT_DIRECTION, ENV_FAIRWAY, ENV_EXT_COMMENTS, ENV_ILLUMINATION, ENV_CLIMATE, ENV_ACOUSTIC, ENV_PHYSICAL, ENV_WORK_COMMENTS,   
                        COMMENTS, RISK_PROBABILITY, LOCATION, OCEAN_SEA_AREA, LATITUDE, LATITUDE_DIR, LONGITUDE, LONGITUDE_DIR, DEPARTURE_PORT, DEPARTURE_DATE,   
                        DESTINATION_PORT, PORT, COUNTRY, BERTH, PILOTAGE_AREA, ANCHORAGE_AREA, COMMENT_TEMP, DESCRIPTION_TEMP, SEVERITY_CODE, OP_DEPARTMENT, FMEA_RATING,   
                        REC_REVDBID, REC_REPLDATE, REC_DELETED, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES   
                        (@REC_ID, @RPT_REC, @DESCRIPTION, @EVENT_DATE, @LOCAL_TIME, @GMT, @MEDIA_COVERAGE, @LOC_GEOGRAPHICAL, @RISK_PROBABILITY_BAK,   
                        @RISK_PERSONNEL, @RISK_ENVIRONMENT, @RISK_PROPERTY, @RISK_SERVICELOSS, @LOC_ONBOARD, @LOC_COMMENTS, @OP_PERSONNEL_ACTIVITY, @OP_VESSEL_OPERATION,   
                        @OP_LOAD_CONDITION, @OP_COMMENTS, @ENV_WIND_FORCE, @ENV_WIND_DIRECTION, @ENV_VISIBILITY, @ENV_WEATHER, @ENV_SEA, @ENV_SEA_DIRECTION, @ENV_CURRENT,   
                        @ENV_CURRENT_DIRECTION, @ENV_FAIRWAY, @ENV_EXT_COMMENTS, @ENV_ILLUMINATION, @ENV_CLIMATE, @ENV_ACOUSTIC, @ENV_PHYSICAL, @ENV_WORK_COMMENTS,   
                        @COMMENTS, @RISK_PROBABILITY, @LOCATION, @OCEAN_SEA_AREA, @LATITUDE, @LATITUDE_DIR, @LONGITUDE, @LONGITUDE_DIR, @DEPARTURE_PORT, @DEPARTURE_DATE,   
                        @DESTINATION_PORT, @PORT, @COUNTRY, @BERTH, @PILOTAGE_AREA, @ANCHORAGE_AREA, @COMMENT_TEMP, @DESCRIPTION_TEMP, @SEVERITY_CODE, @OP_DEPARTMENT, @FMEA_RATING,   
                        @REC_REVDBID, @REC_REPLDATE, @REC_DELETED, @REC_CREATOR, @REC_CREDATE, @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_EVENTDETAIL);

                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_EVENT (REC_ID, RPT_REC, EVENT_CODE, REC_REVDBID, REC_REPLDATE, REC_DELETED,   
                        REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES   
                        (@REC_ID, @RPT_REC, @EVENT_CODE, @REC_REVDBID, @REC_REPLDATE, @REC_DELETED,   
                        @REC_CREATOR, @REC_CREDATE, @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_EVENT);

                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_CARNC (REC_ID, RPT_REC, SEQ_NUMBER, DESCRIPTION, CATEGORY, STATUS_CODE, ISSUED_DATE,   
                        COMPLETION_DUE_DATE, VSL_OFF_SPECIFIC, ISACTION_REQUIRE, RESOURCES, REC_REVDBID, REC_REPLDATE, REC_DELETED,   
                        REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES   
                        (@REC_ID, @RPT_REC, @SEQ_NUMBER, @DESCRIPTION, @CATEGORY, @STATUS_CODE, @ISSUED_DATE, @COMPLETION_DUE_DATE, @VSL_OFF_SPECIFIC,   
                        @ISACTION_REQUIRE, @RESOURCES, @REC_REVDBID, @REC_REPLDATE, @REC_DELETED, @REC_CREATOR, @REC_CREDATE,   
                        @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_CARNC);

                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_VSLACTION (REC_ID, RPT_REC, ACTION_TAKEN, INVOLVE_CAR, INVOLVE_OBSERVATION, COMPLETED,   
                        REC_REVDBID, REC_REPLDATE, REC_DELETED, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES   
                        (@REC_ID, @RPT_REC, @ACTION_TAKEN, @INVOLVE_CAR, @INVOLVE_OBSERVATION, @COMPLETED, @REC_REVDBID, @REC_REPLDATE, @REC_DELETED,   
                        @REC_CREATOR, @REC_CREDATE, @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_VSLACTION);

                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_TRX (REC_ID, RPT_REC, RPT_CATEGORY_ID, CATEGORY_ID, LOC_ID, TRANSFERRED, REC_REVDBID,   
                        REC_REPLDATE, REC_DELETED, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES   
                        (@REC_ID, @RPT_REC, @RPT_CATEGORY_ID, @CATEGORY_ID, @LOC_ID, @TRANSFERRED, @REC_REVDBID, @REC_REPLDATE, @REC_DELETED,   
                        @REC_CREATOR, @REC_CREDATE, @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_TRX);


                // The "CREATED" history entry is written only for a new report, after all six rows
                // exist.
                result += Report.InsertReportHistory(TELNORO_RPT_MAIN.REC_ID, "CREATED", datetime);
                // The same row objects just inserted are passed on with the new main id. The count
                // that UpdateReportOnly returns is added to the total.
                result += await new ReportEvent().UpdateReportOnly(TELNORO_RPT_MAIN.REC_ID, TELNORO_RPT_MAIN, TELNORO_RPT_EVENTDETAIL, TELNORO_RPT_EVENT, TELNORO_RPT_CARNC, TELNORO_RPT_VSLACTION, TELNORO_RPT_TRX, datetime, report);
                // The creator name and date are copied into info only after every write has
                // finished, so a failed write leaves info unchanged.
                info.REC_CREATOR_NAME = AppSetting.USER.NAME;
                info.REC_CREDATE = datetime;

                return result;
            });
        }

        /// <summary>
        /// Marks a non-conformity report and its child rows as deleted by setting REC_DELETED to -1
        /// instead of removing them. REC_REVDATE and REC_REPLDATE are stamped with datetime. The
        /// result is the sum of updated rows plus the count from saving the document removals. An
        /// unknown id updates no rows.
        /// </summary>
        public static Task<int> DeleteNonConformityReportAsync(string id, DateTime datetime)
        {
            return Task.Run(async () =>
            {
                var rows_affected = 0;

                // Cause items are reached only through their parent cause, and only under causes
                // with CAUSE_TYPE 446. This must run before the cause update: once the causes are
                // marked -1, the join's B.REC_DELETED = 0 filter would match nothing and the items
                // would stay live.
                rows_affected += TELNOROExecute(
                    @"UPDATE TELNORO_RPT_CAUSEITEM SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0
                    WHERE REC_ID IN (SELECT A.REC_ID FROM TELNORO_RPT_CAUSEITEM A
                    INNER JOIN TELNORO_RPT_CAUSE B ON A.CAUSE_REC = B.REC_ID
                    WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.CAUSE_TYPE = 446 AND B.RPT_REC = @P1)", datetime, id);

                // Unlike the item step, this marks every live cause of the report, whatever its
                // CAUSE_TYPE.
                rows_affected += TELNOROExecute(
                    @"UPDATE TELNORO_RPT_CAUSE SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1", datetime, id);

                // Action rows point at CARNC rows, not at the main row, so they are found by
                // joining through CARNC. They must be marked before CARNC for the same reason as
                // the cause items.
                rows_affected += TELNOROExecute(
                    @"UPDATE TELNORO_RPT_VSLACTION SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0
                    WHERE REC_ID IN (SELECT A.REC_ID FROM TELNORO_RPT_VSLACTION A
                    INNER JOIN TELNORO_RPT_CARNC B ON A.RPT_REC = B.REC_ID
                    WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.RPT_REC = @P1)", datetime, id);

                rows_affected += TELNOROExecute(
                    @"UPDATE TELNORO_RPT_CARNC SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1",
                    datetime, id);

                rows_affected += TELNOROExecute(
                    @"UPDATE TELNORO_RPT_EVENT SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1",
                    datetime, id);

                rows_affected += TELNOROExecute(
                    @"UPDATE TELNORO_RPT_EVENTDETAIL SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1",
                    datetime, id);

                // DONEBY_INFO rows are matched by RPT_REC like the other child tables.
                rows_affected += TELNOROExecute(
                    @"UPDATE TELNORO_RPT_DONEBY_INFO SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1",
                    datetime, id);

                rows_affected += TELNOROExecute(
                    @"UPDATE TELNORO_RPT_TRX SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND RPT_REC = @P1",
                    datetime, id);

                // The main row is marked last and matched on its own REC_ID. Every update filters
                // on REC_DELETED = 0, so a second delete of the same id counts 0 from these
                // statements.
                rows_affected += TELNOROExecute(
                    @"UPDATE TELNORO_RPT_MAIN SET REC_DELETED = -1, REC_REVDATE = @P0, REC_REPLDATE = @P0 WHERE REC_DELETED = 0 AND REC_ID = @P1",
                    datetime, id);


                // The report's documents, looked up by ReportEventId and the report id, are loaded
                // into a fresh manager and all marked for removal. The save is stamped with the
                // same datetime, and its count is added to the total.
                DocumentManager manager = new DocumentManager();
                manager.Append(await DocumentManager.GetDocumentAsync(ReportEventId, id));
                manager.RemoveAll();
                rows_affected += DocumentManager.Save(manager, datetime);

                return rows_affected;
            });
        }

        /// <summary>
        /// Returns active, enabled codes whose SYSCODE starts with "G1.", ordered by TREE_LEVEL and
        /// then SEQ_NO. PARENT_REC lets the caller link each code to its parent.
        /// </summary>
        public static Task<List<TELNORO_SYS_CODE>> GetSuggestionCodeAsync()
        {
            return TELNOROQueryAsync<TELNORO_SYS_CODE>(@"SELECT REC_ID, DESCRIPTION, PARENT_REC FROM TELNORO_SYS_CODE WHERE REC_DELETED = 0 AND DISABLE = 0 AND SYSCODE LIKE 'G1.%' ORDER BY TREE_LEVEL, SEQ_NO");
        }

        /// <summary>
        /// Returns null when no row matches: an unknown or deleted id, a report of another vessel,
        /// or a report whose ITEM_CODE has no live type row abbreviated SFI.
        /// </summary>
        public static async Task<REPORT_SFI_DETAIL> GetSFIReportAsync(string id)
        {
            // The CASE maps both involve flags being 0, or both being null, to NULL, and otherwise
            // returns INVOLVE_INTERNAL. A row saved with input null stores 0 and 0 and reads back
            // as NULL. One saved with input 0 stores 0 and -1 and reads back as 0. The LEFT JOINs
            // give null code and comments when there is no suggestion, and GROUP BY keeps at most
            // one row per report.
            var result = await TELNOROFirstOrDefaultAsync<REPORT_SFI_DETAIL>(
                @"SELECT '3180' AS CATEGORY_ID,
                B.REC_ID AS RPT_REC, B.DESCRIPTION AS TITLE, B.RESPONSIBLE,
                    (CASE WHEN (B.INVOLVE_INTERNAL = 0 AND B.INVOLVE_EXTERNAL = 0) OR (B.INVOLVE_INTERNAL IS NULL AND B.INVOLVE_EXTERNAL IS NULL) THEN NULL
                    ELSE B.INVOLVE_INTERNAL END) AS INVOLVE_INTERNAL,
                C.SUGGEST_CODE,
                D.COMMENTS
                FROM TELNORO_SYS_SF_RPTTYPE A 
                INNER JOIN TELNORO_RPT_MAIN B ON A.ITEM_CODE = B.ITEM_CODE
                LEFT JOIN TELNORO_RPT_SUGGESTION C ON C.REC_DELETED = 0 AND B.REC_ID = C.RPT_REC
                LEFT JOIN TELNORO_RPT_SUGGESTION_REMARK D ON D.REC_DELETED = 0 AND C.REC_ID = D.SUGGEST_REC
                WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND A.DESCRIPTION_ABBR = 'SFI' AND B.REC_ID = @P0 AND B.VESSEL_ID = @P1
                GROUP BY B.REC_ID", id, AppSetting.VESSEL.VESSEL_ID);

            // The early return skips both follow-up lookups, so a missing report costs only the
            // one query.
            if (result == null) { return null; }

            // The improvement actions are attached before Revert runs. The documents are appended
            // only after it.
            result.IMPROVEMENT_ACTION = await GetImprovementActionAsync(id);

            result.Revert();

            result.DOCUMENT_MANAGER.Append(await DocumentManager.GetDocumentAsync(ReportEventId, id));


            return result;
        }

        /// <summary>
        /// Saves an SFI report as main, suggestion, remark and TRX rows, with the improvement
        /// actions saved through a separate SaveAsync overload. An unchanged report returns 0
        /// without any writes.
        /// </summary>
        public static Task<int> ExecuteSFIReportAsync(REPORT_EVENT_INFO info, REPORT_SFI_DETAIL report, DateTime datetime)
        {
            const int ITEM_CODE = 26; //SFI Report

            if (!report.HasChanges())
                return Task.FromResult(0);

            var id = report.RPT_REC;

            // involveExternal is -1 only when the input is exactly 0. Input 0 gives
            // INVOLVE_INTERNAL 0 and INVOLVE_EXTERNAL -1. A null input gives 0 and 0, because a
            // null int? compared with 0 is false. Input -1 gives -1 and 0.
            var involveExternal = report.INPUT_INVOLVE_INTERNAL == 0 ? -1 : 0;

            // EXTERNAL_DATE is set to AppSetting.DEVICE_DATE_NOW only when involveExternal is -1
            // and the loaded report.INVOLVE_INTERNAL, not the input, is not 0. For example, input
            // 0 with a loaded value of NULL gives a date, while input 0 with a loaded value of 0
            // gives null.
            var TELNORO_RPT_MAIN = new TELNORO_RPT_MAIN
            {
                REC_ID = id ?? NewId(),
                ITEM_CODE = ITEM_CODE,
                DESCRIPTION = report.INPUT_TITLE,
                STATUS_CODE = "1", // OPEN: status is open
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
                READY_CLOSE = 0,
                REASSESSMENT_PERIOD = 0,
                INITIATOR_NAME = AppSetting.USER.NAME.Truncate(50),
                INVOLVE_EXTENSION = 0,
                INVOLVE_INTERNAL = report.INPUT_INVOLVE_INTERNAL ?? 0,
                INVOLVE_EXTERNAL = involveExternal,
                COMPANY_CODE = null,
                EXTERNAL_DATE = (involveExternal == -1) && (report.INVOLVE_INTERNAL != 0) ? (DateTime?)AppSetting.DEVICE_DATE_NOW : null,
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
                REC_REVDATE = datetime
            };
            // SEQ_NUMBER is fixed at 0. SUGGEST_DATE comes from AppSetting.DEVICE_NOW rather than
            // datetime, so it can differ from the audit stamps on the same row.
            var TELNORO_RPT_SUGGESTION = new TELNORO_RPT_SUGGESTION
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_RPT_MAIN.REC_ID,
                SEQ_NUMBER = 0,
                SUGGEST_CODE = report.INPUT_SUGGEST_CODE,
                SUGGEST_DATE = AppSetting.DEVICE_NOW,
                INVOLVE_NC = 0,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };
            // The remark links to the suggestion through SUGGEST_REC, not to the main row.
            // GetSFIReportAsync reads it back the same way, through the suggestion's REC_ID.
            var TELNORO_RPT_SUGGESTION_REMARK = new TELNORO_RPT_SUGGESTION_REMARK
            {
                REC_ID = NewId(),
                SUGGEST_REC = TELNORO_RPT_SUGGESTION.REC_ID,
                COMMENTS = report.INPUT_COMMENTS?.Replace("\n", "\r\n"),
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };
            // This TRX row uses ReportSFIId as its category and has no LOC_ID column in its
            // insert.
            var TELNORO_RPT_TRX = new TELNORO_RPT_TRX
            {
                REC_ID = NewId(),
                RPT_REC = TELNORO_RPT_MAIN.REC_ID,
                RPT_CATEGORY_ID = ReportEventId,
                CATEGORY_ID = ReportSFIId,
                TRANSFERRED = 0,
                REC_REVDBID = AppSetting.DB_ID,
                REC_REPLDATE = datetime,
                REC_DELETED = 0,
                REC_CREATOR = AppSetting.USER.USERID,
                REC_CREDATE = datetime,
                REC_REVISOR = AppSetting.USER.USERID,
                REC_REVDATE = datetime
            };

            // An edited report is written by the save pieces: the improvement actions (11's
            // SaveAsync), then the rows, documents and the summary in info (9's SaveAsync, which
            // then finds the actions committed). A new one's rows are inserted here, parent first:
            // main, then suggestion, then remark, then TRX; then its history, and the same pieces.
            return Task.Run(async () =>
            {
                int result = 0;
                // One ReportEvent instance serves both SaveAsync overloads on either path.
                var save = new ReportEvent();

                // A null improvement-action input becomes an empty list, so the action save always
                // receives a list and still runs.
                if (id != null)
                    return await save.SaveAsync(TELNORO_RPT_MAIN.REC_ID, report.INPUT_IMPROVEMENT_ACTION ?? new List<IMPROVEMENT_ACTION_DETAIL>(), datetime)
                        + await save.SaveAsync(TELNORO_RPT_MAIN, TELNORO_RPT_SUGGESTION, TELNORO_RPT_SUGGESTION_REMARK, TELNORO_RPT_TRX, report, id, datetime, info);

                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_MAIN (REC_ID, ITEM_CODE, DESCRIPTION, STATUS_CODE, VESSEL_ID, ORIGINAL, CONFIDENTIAL,   
                        ETM, RESPONSIBLE, INVOLVE_CREW, INVOLVE_PERSONNEL, INVOLVE_PASSENGER, INVOLVE_VSLDAMAGE, INVOLVE_CARGODAMAGE, INVOLVE_THIRDPARTY,   
                        INVOLVE_ENVDAMAGE, INVOLVE_COMMERCIAL, READY_CLOSE, REASSESSMENT_PERIOD, INITIATOR_NAME, INVOLVE_EXTENSION, INVOLVE_INTERNAL,   
                        INVOLVE_EXTERNAL, COMPANY_CODE, EXTERNAL_DATE, NONCONFORMITY_CODE, INVOLVE_PNI, PNI_CODE, INVOLVE_MASTER, VSL_FOLLOWUP, OFF_FOLLOWUP, REC_REVDBID,   
                        REC_REPLDATE, REC_DELETED, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES   
                        (@REC_ID, @ITEM_CODE, @DESCRIPTION, @STATUS_CODE, @VESSEL_ID, @ORIGINAL, @CONFIDENTIAL, @ETM, @RESPONSIBLE, @INVOLVE_CREW, @INVOLVE_PERSONNEL,   
                        @INVOLVE_PASSENGER, @INVOLVE_VSLDAMAGE, @INVOLVE_CARGODAMAGE, @INVOLVE_THIRDPARTY, @INVOLVE_ENVDAMAGE, @INVOLVE_COMMERCIAL,   
                        @READY_CLOSE, @REASSESSMENT_PERIOD, @INITIATOR_NAME, @INVOLVE_EXTENSION, @INVOLVE_INTERNAL, @INVOLVE_EXTERNAL,   
                        @COMPANY_CODE, @EXTERNAL_DATE, @NONCONFORMITY_CODE, @INVOLVE_PNI, @PNI_CODE, @INVOLVE_MASTER, @VSL_FOLLOWUP, @OFF_FOLLOWUP, @REC_REVDBID, @REC_REPLDATE, @REC_DELETED,   
                        @REC_CREATOR, @REC_CREDATE, @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_MAIN);

                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_SUGGESTION (REC_ID, RPT_REC, SEQ_NUMBER, SUGGEST_CODE, SUGGEST_DATE, INVOLVE_NC, 
                        REC_REVDBID, REC_REPLDATE, REC_DELETED, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES 
                        (@REC_ID, @RPT_REC, @SEQ_NUMBER, @SUGGEST_CODE, @SUGGEST_DATE, @INVOLVE_NC, 
                        @REC_REVDBID, @REC_REPLDATE, @REC_DELETED, @REC_CREATOR, @REC_CREDATE, @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_SUGGESTION);

                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_SUGGESTION_REMARK (REC_ID, SUGGEST_REC, COMMENTS, 
                        REC_REVDBID, REC_REPLDATE, REC_DELETED, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES   
                        (@REC_ID, @SUGGEST_REC, @COMMENTS, 
                        @REC_REVDBID, @REC_REPLDATE, @REC_DELETED, @REC_CREATOR, @REC_CREDATE, @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_SUGGESTION_REMARK);

                result += TELNOROExecute(@"INSERT INTO TELNORO_RPT_TRX (REC_ID, RPT_REC, RPT_CATEGORY_ID, CATEGORY_ID, TRANSFERRED, REC_REVDBID,   
                        REC_REPLDATE, REC_DELETED, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE) VALUES   
                        (@REC_ID, @RPT_REC, @RPT_CATEGORY_ID, @CATEGORY_ID, @TRANSFERRED, @REC_REVDBID, @REC_REPLDATE, @REC_DELETED,   
                        @REC_CREATOR, @REC_CREDATE, @REC_REVISOR, @REC_REVDATE)", TELNORO_RPT_TRX);

                // Unlike the non-conformity path, the creator name and date go into info before
                // the save pieces run, so info already holds them if a later save fails.
                result += Report.InsertReportHistory(TELNORO_RPT_MAIN.REC_ID, "CREATED", datetime);
                info.REC_CREATOR_NAME = AppSetting.USER.NAME;
                info.REC_CREDATE = datetime;

                // The insert count, the action save count and the row save count are summed into
                // one result.
                return result + await save.SaveAsync(TELNORO_RPT_MAIN.REC_ID, report.INPUT_IMPROVEMENT_ACTION ?? new List<IMPROVEMENT_ACTION_DETAIL>(), datetime)
                    + await save.SaveAsync(TELNORO_RPT_MAIN, TELNORO_RPT_SUGGESTION, TELNORO_RPT_SUGGESTION_REMARK, TELNORO_RPT_TRX, report, TELNORO_RPT_MAIN.REC_ID, datetime, info);
            });
        }
    }
}
