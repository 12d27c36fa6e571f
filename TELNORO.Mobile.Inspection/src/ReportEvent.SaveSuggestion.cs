/*
 * Saves a suggestion-type event report as a chain of upserts: the main report row, its suggestion,
 * the suggestion's remark and its transaction row. Each row is inserted when no live row matches
 * and otherwise updated on a listed set of columns. A null id marks a new report, which also adds
 * a CREATED history entry and sets creator fields on the event info. Improvement actions and
 * attached documents are then saved against the main report's REC_ID, and the info object is
 * filled for the caller. The returned value sums every step's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


using Platform.Environment;

using TELNORO.Framework.Entity;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Service;
using TELNORO.Common.Encryption;

using TELNORO.Mobile.Inspection.Utilities;
using TELNORO.Mobile.Inspection.Models;

using TELNORO.Mobile.Infrastructure;

namespace TELNORO.Mobile.Inspection
{
    public partial class ReportEvent : Database
    {
		#region Method(s)

		#region Save_Event

		public async Task<int> SaveAsync(TELNORO_RPT_MAIN TELNORO_RPT_MAIN, TELNORO_RPT_SUGGESTION TELNORO_RPT_SUGGESTION, TELNORO_RPT_SUGGESTION_REMARK TELNORO_RPT_SUGGESTION_REMARK, TELNORO_RPT_TRX TELNORO_RPT_TRX, REPORT_SFI_DETAIL report, string id, DateTime datetime, REPORT_EVENT_INFO info)
		{
			int result = 0;

			if (id == null)
			{
				result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_MAIN).ToInsertCommand());
			}
			else
			{
				// The update writes only the listed columns, so creation fields already stored are
				// left as they are.
				result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_MAIN).Select(x => new object[]
				{
					x.REC_ID,
					x.DESCRIPTION,
					x.RESPONSIBLE,
					x.INVOLVE_INTERNAL,
					x.INVOLVE_EXTERNAL,
					x.COMPANY_CODE,
					x.EXTERNAL_DATE,
					x.REC_REVISOR,
					x.REC_REVDATE,
					x.REC_REPLDATE,
				}).ToUpdateCommand());
			}

			// Only REC_ID is read; the row is kept to link the remark below.
			var row = TELNOROFirstOrDefault<TELNORO_RPT_SUGGESTION>(
				"SELECT REC_ID FROM TELNORO_RPT_SUGGESTION WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", 
				TELNORO_RPT_SUGGESTION.RPT_REC
			);
			if (row == null)
			{
				result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_SUGGESTION).ToInsertCommand());
			}
			else
			{
				// The update is keyed on RPT_REC, the same column the lookup matched, not on the
				// object's own REC_ID.
				result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_SUGGESTION).SetPK(x => x.RPT_REC).Select(x => new object[]
				{
					x.RPT_REC,
					x.SUGGEST_CODE,
					x.REC_REVISOR,
					x.REC_REVDATE,
					x.REC_REPLDATE,
				}).ToUpdateCommand());
			}

			// When a suggestion already exists, its stored REC_ID wins over the passed object's,
			// so the remark points at the row actually in the table.
			TELNORO_RPT_SUGGESTION_REMARK.SUGGEST_REC = row?.REC_ID ?? TELNORO_RPT_SUGGESTION.REC_ID;

			if (TELNOROFirstOrDefault(
				"SELECT 1 FROM TELNORO_RPT_SUGGESTION_REMARK WHERE REC_DELETED = 0 AND SUGGEST_REC = @P0 LIMIT 1",
				TELNORO_RPT_SUGGESTION_REMARK.SUGGEST_REC
			) == null)
			{
				result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_SUGGESTION_REMARK).ToInsertCommand());
			}
			else
			{
				result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_SUGGESTION_REMARK).SetPK(x => x.SUGGEST_REC).Select(x => new object[]
				{
					x.SUGGEST_REC,
					x.COMMENTS,
					x.REC_REVISOR,
					x.REC_REVDATE,
					x.REC_REPLDATE,
				}).ToUpdateCommand());
			}
			// Same upsert pattern, keyed on the report's RPT_REC.
			if (TELNOROFirstOrDefault(
				"SELECT 1 FROM TELNORO_RPT_TRX WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1",
				TELNORO_RPT_TRX.RPT_REC
			) == null)
			{
				result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX).ToInsertCommand());
			}
			else
			{
				result += TELNOROExecute(ScriptPrepare(TELNORO_RPT_TRX).SetPK(x => x.RPT_REC).Select(x => new object[]
				{
					x.RPT_REC,
					x.LOC_ID,
					x.REC_REVISOR,
					x.REC_REVDATE,
					x.REC_REPLDATE,
				}).ToUpdateCommand());
			}

			if (id == null)
			{
				result += Report.InsertReportHistory(TELNORO_RPT_MAIN.REC_ID, "CREATED", datetime);
			}

			// A null action list is replaced by an empty list, so the call still runs with no
			// actions.
			result += await ExecuteImprovementActionAsync(TELNORO_RPT_MAIN.REC_ID, report.INPUT_IMPROVEMENT_ACTION ?? new System.Collections.Generic.List<IMPROVEMENT_ACTION_DETAIL>(), datetime);

			// The assignment stores the report id on report and hands it to the document manager;
			// Commit runs before DocumentManager.Save.
			report.DOCUMENT_MANAGER.SetItemId(report.RPT_REC = TELNORO_RPT_MAIN.REC_ID);
			report.DOCUMENT_MANAGER.SetCategoryId(ReportEventId);
			report.Commit();
			result += DocumentManager.Save(report.DOCUMENT_MANAGER, datetime);

			info.RPT_REC = TELNORO_RPT_MAIN.REC_ID;
			info.RPT_CATEGORY_ID = ReportEventId;
			info.CATEGORY_ID = ReportSFIId;
			info.TITLE = TELNORO_RPT_MAIN.DESCRIPTION;
			info.DESCRIPTION = TELNORO_RPT_SUGGESTION_REMARK.COMMENTS;
			info.DOCUMENT_MANAGER = report.DOCUMENT_MANAGER;
			// Creator name and date are set only when creating, so edits keep the original
			// creator.
			if (id == null)
			{
				info.REC_CREATOR_NAME = AppSetting.USER.NAME;
				info.REC_CREDATE = datetime;
			}

			return result;
		}

		#endregion

		#endregion
    }
}
