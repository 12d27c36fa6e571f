using System;
using System.Linq;
using TELNORO.Mobile.Inspection.Utilities;
using TELNORO.Mobile.Inspection.Models;
#if __ANDROID__
using Platform.Android;
#elif __IOS__
using Platform.iOS;
#endif

namespace TELNORO.Mobile.Inspection
{
    public partial class ReportEvent : Database
    {
        private DateTime Now = DateTime.Now;
        private DateTime NowUtcTime = DateTime.UtcNow;
        private DateTime CurrentEvaluationDateTimeUtc = new DateTime();
        private bool? isStatusChanged = null;
        private string DevicePlatform;

        public ReportEvent()
        {
#if __ANDROID__
            DevicePlatform = "Android";
#elif __IOS__
            DevicePlatform = "iOS";
#endif
        }

        #region ### Save Defects ###
        public int SaveDefects(TELNORO_DEFECTS TELNORO_DEFECTS, TELNORO_DEFECTS_TEXT TELNORO_DEFECTS_TEXT, TELNORO_DEFECTS_AUDITTRAIL TELNORO_DEFECTS_AUDITTRAIL, TELNORO_RPT_TRX TELNORO_RPT_TRX, REPORT_DEFECT_DETAIL report, DateTime datetime, REPORT_EVENT_INFO info)
        {
            int IResult = 0;
            var id = TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_DEFECTS WHERE REC_DELETED = 0 AND DEFECT_ITEM_ID = @P0 LIMIT 1", TELNORO_DEFECTS.DEFECT_ITEM_ID);

            if (id == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_DEFECTS).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_DEFECTS).Select(x => new object[] { x.DEFECT_ITEM_ID, x.PLACE, x.DEFECT_DEFECTS, x.DATE_OCCUR, x.DUE_DATE, x.TYPE_CODE, x.PRIORITY_CODE, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());

            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_DEFECTS_TEXT WHERE REC_DELETED = 0 AND DEFECT_ITEM_ID = @P0 LIMIT 1", TELNORO_DEFECTS_TEXT.DEFECT_ITEM_ID) == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_DEFECTS_TEXT).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_DEFECTS_TEXT).Select(x => new object[] { x.DEFECT_ITEM_ID, x.DEFECT_FREETEXT, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());

           
            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_DEFECTS_AUDITTRAIL WHERE REC_DELETED = 0 AND DEFECT_ITEM_ID = @P0 LIMIT 1", TELNORO_DEFECTS_AUDITTRAIL.DEFECT_ITEM_ID) == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_DEFECTS_AUDITTRAIL).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_DEFECTS_AUDITTRAIL).SetPK(x => x.DEFECT_ITEM_ID).Select(x => new object[] { x.DEFECT_ITEM_ID, x.DEFECT_CHANGEBY, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());

            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_TRX WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", TELNORO_RPT_TRX.RPT_REC) == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX).SetPK(x => x.RPT_REC).Select(x => new object[] { x.RPT_REC, x.LOC_ID, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());

            report.DOCUMENT_MANAGER.SetItemId(report.RPT_REC = TELNORO_DEFECTS.DEFECT_ITEM_ID);
            report.DOCUMENT_MANAGER.SetCategoryId(ReportDefectId);
            report.Commit();
            IResult += TELNORO.Mobile.Inspection.DocumentManager.Save(report.DOCUMENT_MANAGER, datetime);

            info.RPT_REC = TELNORO_DEFECTS.DEFECT_ITEM_ID;
            info.RPT_CATEGORY_ID = ReportDefectId;
            info.CATEGORY_ID = ReportDefectId;
            info.TITLE = null;
            info.DESCRIPTION = TELNORO_DEFECTS_TEXT.DEFECT_FREETEXT;
            info.DOCUMENT_MANAGER = report.DOCUMENT_MANAGER;

            if (id == null)
            {
                info.REC_CREATOR_NAME = AppSetting.USER.NAME;
                info.REC_CREDATE = datetime;
            }

            return IResult;
        }
        #endregion

        #region ### Save Claim ###
        public int SaveClaim(TELNORO_CLAIMS TELNORO_CLAIMS, TELNORO_CLAIMS_TEXT TELNORO_CLAIMS_TEXT, TELNORO_CLAIMS_AUDITTRAIL TELNORO_CLAIMS_AUDITTRAIL, TELNORO_RPT_TRX TELNORO_RPT_TRX, REPORT_CLAIM_DETAIL report, DateTime datetime, REPORT_EVENT_INFO info)
        {
            int IResult = 0;
            var id = TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_CLAIMS WHERE REC_DELETED = 0 AND CLAIM_ITEM_ID = @P0 LIMIT 1", TELNORO_CLAIMS.CLAIM_ITEM_ID);

            if (id == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_CLAIMS).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_CLAIMS).Select(x => new object[] { x.CLAIM_ITEM_ID, x.PLACE, x.CLAIM_DEFECTS, x.DATE_OCCUR, x.TYPE_CODE, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());

            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_CLAIMS_TEXT WHERE REC_DELETED = 0 AND CLAIM_ITEM_ID = @P0 LIMIT 1", TELNORO_CLAIMS_TEXT.CLAIM_ITEM_ID) == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_CLAIMS_TEXT).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_CLAIMS_TEXT).Select(x => new object[] { x.CLAIM_ITEM_ID, x.CLAIM_FREETEXT, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());


            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_CLAIMS_AUDITTRAIL WHERE REC_DELETED = 0 AND CLAIM_ITEM_ID = @P0 LIMIT 1", TELNORO_CLAIMS_AUDITTRAIL.CLAIM_ITEM_ID) == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_CLAIMS_AUDITTRAIL).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_CLAIMS_AUDITTRAIL).SetPK(x => x.CLAIM_ITEM_ID).Select(x => new object[] { x.CLAIM_ITEM_ID, x.CLAIM_CHANGEBY, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());

            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_TRX WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", TELNORO_RPT_TRX.RPT_REC) == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX).SetPK(x => x.RPT_REC).Select(x => new object[] { x.RPT_REC, x.LOC_ID, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());

            report.DOCUMENT_MANAGER.SetItemId(report.RPT_REC = TELNORO_CLAIMS.CLAIM_ITEM_ID);
            report.DOCUMENT_MANAGER.SetCategoryId(ReportClaimId);
            report.Commit();
            IResult += TELNORO.Mobile.Inspection.DocumentManager.Save(report.DOCUMENT_MANAGER, datetime);

            info.RPT_REC = TELNORO_CLAIMS.CLAIM_ITEM_ID;
            info.RPT_CATEGORY_ID = ReportClaimId;
            info.CATEGORY_ID = ReportClaimId;
            info.TITLE = null;
            info.DESCRIPTION = TELNORO_CLAIMS_TEXT.CLAIM_FREETEXT;
            info.DOCUMENT_MANAGER = report.DOCUMENT_MANAGER;

            if (id == null)
            {
                info.REC_CREATOR_NAME = AppSetting.USER.NAME;
                info.REC_CREDATE = datetime;
            }

            return IResult;
        }
        #endregion

        #region ### Save Finding ###
        public int SaveFinding(TELNORO_FINDING TELNORO_FINDING, TELNORO_RPT_TRX TELNORO_RPT_TRX, REPORT_FINDING_DETAIL report, DateTime datetime, REPORT_EVENT_INFO info)
        {
            int IResult = 0;
            var id = TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_FINDING WHERE REC_DELETED = 0 AND FINDING_ITEM_ID = @P0 LIMIT 1", TELNORO_FINDING.FINDING_ITEM_ID);

            if (id == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_FINDING).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_FINDING).Select(x => new object[] { x.FINDING_ITEM_ID, x.RPT_CATEGORY_ID, x.CATEGORY_ID, x.TITLE, x.DESCRIPTION, x.PLACE, x.REFERENCE, x.DUE_DATE, x.TYPE_CODE, x.ORG_UNIT_ID, x.LEAD_AUDITOR_ID, x.SHIPYARD_REP, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());

            if (TELNOROFirstOrDefault("SELECT 1 FROM TELNORO_RPT_TRX WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", TELNORO_RPT_TRX.RPT_REC) == null)
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX).ToInsertCommand());
            else
                IResult += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX).SetPK(x => x.RPT_REC).Select(x => new object[] { x.RPT_REC, x.LOC_ID, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE }).ToUpdateCommand());

            report.DOCUMENT_MANAGER.SetItemId(report.RPT_REC = TELNORO_FINDING.FINDING_ITEM_ID); 
            report.DOCUMENT_MANAGER.SetCategoryId(ReportFindingId);
            report.Commit();
            IResult += TELNORO.Mobile.Inspection.DocumentManager.Save(report.DOCUMENT_MANAGER, datetime);

            info.RPT_REC = TELNORO_FINDING.FINDING_ITEM_ID;
            info.RPT_CATEGORY_ID = ReportFindingId;
            info.CATEGORY_ID = ReportFindingId;
            info.TITLE = TELNORO_FINDING.TITLE;
            info.DESCRIPTION = TELNORO_FINDING.DESCRIPTION;
            info.DOCUMENT_MANAGER = report.DOCUMENT_MANAGER;

            if (id == null)
            {
                info.REC_CREATOR_NAME = AppSetting.USER.NAME;
                info.REC_CREDATE = datetime;
            }

            return IResult;
        }
        #endregion
    }
}
