/*
 * Loads and saves the inspection checklist of one report in the local database inherited from
 * Database. The read methods return lookup lists (locations, resources, ratings) and the checklist
 * tree of the report's vetting checklist group: templates, groups, sections and items. They also
 * return "new items", which are loose NC, observation or deficiency records. Loaded items get
 * their condition descriptions filled in, Revert called and their documents attached. The save
 * methods insert or update the rows behind each changed item, then write the record id back onto
 * the item, Commit it and save its documents. The AU/IA category ids chosen from the report's
 * CATEGORY_ID tie items to their transaction and document rows, so reads and saves must pick them
 * the same way.
 */
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;
using TELNORO.Mobile.Infrastructure.Models;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TELNORO.Mobile.Inspection
{
	public class ReportChecklist : Database
	{
		/// <summary>
		/// The positions here line up with the index constants below, Compliance at 0 through Not
		/// Seen at 5. The save methods turn INPUT_CATEGORY_INDEX into the matching flag column
		/// using those constants.
		/// </summary>
		public static readonly string[] CategoryList =
		{
			"Compliance",
			"Not Applicable",
			"Non-Conformity",
			"Observation",
			"Deficiency",
			"Not Seen"
		}; 

		/// <summary>
		/// Category ids in AU/IA pairs, chosen by whether the report's CATEGORY_ID equals
		/// Report.ReportAUId. The Item ids tag answers to template items. The NC, Obs and Def ids
		/// tag loose items of each kind. They are written to CATEGORY_ID on transaction rows and
		/// passed to the document manager.
		/// </summary>
		public const string AUItemId = "3201";
		public const string AUNCId = "3202";
		public const string AUObsId = "3203";
		public const string AUDefId = "3204";
		public const string IAItemId = "3251";
		public const string IANCId = "3252";
		public const string IAObsId = "3253";
		public const string IADefId = "3254";

		/// <summary>
		/// Values of INPUT_CATEGORY_INDEX. The count helpers at the end treat -1 as "no category
		/// chosen yet".
		/// </summary>
		public const int CompIndex = 0;
		public const int NAIndex = 1;
		public const int NCIndex = 2;
		public const int ObsIndex = 3;
		public const int DefIndex = 4;
		public const int NSIndex = 5;

		/// <summary>
		/// Locations are the undeleted system codes whose SYSCODE starts with "B22.". They are
		/// ordered by TREE_LEVEL first, so all rows of a lower level come before any row of a
		/// higher one.
		/// </summary>
		public static Task<List<TELNORO_SYS_CODE>> GetLocationAsync()
		{
			return TELNOROQueryAsync<TELNORO_SYS_CODE>(@"SELECT REC_ID, DESCRIPTION, PARENT_REC FROM TELNORO_SYS_CODE WHERE SYSCODE LIKE 'B22.%' AND REC_DELETED = 0 ORDER BY TREE_LEVEL, SEQ_NO");
		}

		/// <summary>
		/// Returns undeleted users linked to the current vessel (AppSetting.VESSEL) who hold the
		/// SAFIR_2RESOURCE element with right 'Y' for product BN. The grant can be given directly
		/// or through one of their roles; the UNION merges both paths into one set of user ids.
		/// Results are sorted by name.
		/// </summary>
		public static Task<List<TELNORO_SEC_USER>> GetResourceAsync()
		{
			return TELNOROQueryAsync<TELNORO_SEC_USER>(@"SELECT SU.USERID, SU.NAME
				FROM TELNORO_SEC_USER SU, TELNORO_VUSER_VESSELLIST VS,
				(SELECT UEA.USERID, UEA.ELEMENTID, UEA.ACCESSRIGHTID FROM TELNORO_SEC_USER_GRANT UEA
				INNER JOIN TELNORO_SEC_USER_PRODUCT UP ON UEA.USERID = UP.USERID WHERE(UEA.REC_DELETED = 0) AND(UP.PRODUCT_CODE = 'BN') AND(UEA.ELEMENTID = 'SAFIR_2RESOURCE') AND(UEA.ACCESSRIGHTID = 'Y')
				UNION SELECT UR.USERID, REA.ELEMENTID, REA.ACCESSRIGHTID FROM TELNORO_SEC_USER_ROLE UR
				INNER JOIN TELNORO_SEC_ROLE_GRANT REA ON UR.ROLEID = REA.ROLEID
				INNER JOIN TELNORO_SEC_ROLE_PRODUCT RP ON REA.ROLEID = RP.ROLEID
				WHERE(REA.REC_DELETED = 0) AND(UR.REC_DELETED = 0) AND(RP.PRODUCT_CODE = 'BN') AND(REA.ELEMENTID = 'SAFIR_2RESOURCE') AND REA.ACCESSRIGHTID = 'Y') A
				WHERE(SU.REC_DELETED = 0) AND(SU.USERID = VS.USERID) AND(SU.USERID = A.USERID) AND(VS.VESSEL_ID = @P0)
				ORDER BY SU.NAME",
				AppSetting.VESSEL.VESSEL_ID);
		}

		/// <summary>
		/// Lookup of every undeleted overall-condition code and description. The item loaders below
		/// run a narrower version of this query limited to the codes they actually need.
		/// </summary>
		public static Task<List<TELNORO_REG_INSP_OVERALL_CONDITION>> GetRatingAsync()
		{
			return TELNOROQueryAsync<TELNORO_REG_INSP_OVERALL_CONDITION>(@"SELECT INSPCOND_CODE, INSPCOND_DESCRIPTION FROM TELNORO_REG_INSP_OVERALL_CONDITION WHERE REC_DELETED = 0");
		}

		/// <summary>
		/// The priority and severity descriptions come through LEFT JOINs, so an item whose codes
		/// have no matching lookup row is still returned, with those fields null. LIMIT 1 keeps a
		/// single row per id.
		/// </summary>
		public static Task<TELNORO_REG_CHECKLIST_ITEM> GetChecklistItemInfoAsync(string id)
		{
			return TELNOROFirstOrDefaultAsync<TELNORO_REG_CHECKLIST_ITEM>(@"SELECT A.CHECKLISTITEM_RECID, A.CHECKLISTSECTION_CODE, A.CHECKLISTGROUP_CODE, A.PARENT_RECID, A.TREE_LEVEL, A.SEQ_NUMBER, A.COMMENTS, A.SIRE_REF, A.OTHER_REF_1, A.OTHER_REF_2, A.OTHER_REF_3, A.OTHER_REF_4, A.CHECKLISTITEM_REF_CODE,
				B.CHECKLISTITEM_CODE, B.CHECKLISTITEM_DESC AS DESCRIPTION,
				C.DESCRIPTION AS PRIORITY_STATUS,
				D.SEVERITY_DESCRIPTION AS SEVERITY_CODE
				FROM TELNORO_REG_CHECKLIST_ITEM A
				INNER JOIN TELNORO_REG_CHECKLIST_TMPL_ITEM B ON A.CHECKLISTITEM_RECID = B.CHECKLISTITEM_RECID
				LEFT JOIN TELNORO_SYS_SF_STATUS C ON B.PRIORITY_STATUS = C.STATUS_CODE AND C.REC_DELETED = 0 AND C.STATUS_GROUP = 11
				LEFT JOIN TELNORO_REG_SF_ITEMSEVERITY D ON B.SEVERITY_CODE = D.SEVERITY_CODE AND D.REC_DELETED = 0
				WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND A.CHECKLISTITEM_RECID = @P0 LIMIT 1", id);
		}

		/// <summary>
		/// Templates attached to the report through its VETTCHECKLISTGRP_RECID. Their REC_ID is
		/// what items carry in TMPL_RECID.
		/// </summary>
		public static Task<List<CHECKLIST>> GetChecklistTemplateAsync(REPORT_INFO info)
		{
			return TELNOROQueryAsync<CHECKLIST>(@"SELECT A.CHECKLISTTMPL_RECID AS REC_ID, A.DESCRIPTION
				FROM TELNORO_REG_CHECKLIST_TMPL A
				INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP B ON A.CHECKLISTTMPL_RECID = B.CHECKLISTTMPL_RECID
				WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.REC_ID = @P0",
				info.VETTCHECKLISTGRP_RECID);
		}

		/// <summary>
		/// Groups come back with PARENT_RECID set to their template and are ordered by SEQ_NUMBER.
		/// Their REC_ID matches the items' GRP_RECID.
		/// </summary>
		public static Task<List<CHECKLIST>> GetChecklistGroupAsync(REPORT_INFO info)
		{
			return TELNOROQueryAsync<CHECKLIST>(@"SELECT A.CHECKLISTTMPL_GROUP_RECID AS REC_ID, A.CHECKLISTTMPL_RECID AS PARENT_RECID, A.CHECKLISTGROUP_DESC AS DESCRIPTION, A.SEQ_NUMBER
				FROM TELNORO_REG_CHECKLIST_TMPL_GROUP A
				INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP B ON A.CHECKLISTTMPL_RECID = B.CHECKLISTTMPL_RECID
				WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND B.REC_ID = @P0
				ORDER BY A.SEQ_NUMBER ASC",
				info.VETTCHECKLISTGRP_RECID);
		}

		/// <summary>
		/// Sections reach the report through their group's template. PARENT_RECID is the group, and
		/// REC_ID matches the items' PARENT_RECID.
		/// </summary>
		public static Task<List<CHECKLIST>> GetChecklistSectionAsync(REPORT_INFO info)
		{
			return TELNOROQueryAsync<CHECKLIST>(@"SELECT A.CHECKLISTTMPL_SECT_RECID AS REC_ID, A.CHECKLISTTMPL_GROUP_RECID AS PARENT_RECID, A.CHECKLISTSECTION_DESC AS DESCRIPTION, A.SEQ_NUMBER
				FROM TELNORO_REG_CHECKLIST_TMPL_SECT A
				INNER JOIN TELNORO_REG_CHECKLIST_TMPL_GROUP B ON A.CHECKLISTTMPL_GROUP_RECID = B.CHECKLISTTMPL_GROUP_RECID
				INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP C ON B.CHECKLISTTMPL_RECID = C.CHECKLISTTMPL_RECID
				WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND C.REC_ID = @P0
				ORDER BY A.SEQ_NUMBER ASC",
				info.VETTCHECKLISTGRP_RECID);
		}

		/// <summary>
		/// Loads every template item of the report's checklist group along with any answer already
		/// saved for it. Condition descriptions are then filled in and documents attached to each
		/// item.
		/// </summary>
		public static async Task<List<CHECKLIST_ITEM>> GetChecklistItemAsync(REPORT_INFO info)
		{
			// The same choice is made when saving in ExecuteChecklistItemAsync, so answers are
			// read back under the category they were written with.
			string cat_id = info.CATEGORY_ID == Report.ReportAUId ? AUItemId : IAItemId;
			// F and G are LEFT JOINs, so items with no saved answer still appear, with TRX_RECID
			// null and every flag forced to 0 by IFNULL. G is filtered by the category id, which
			// keeps AU and IA details apart. GROUP BY collapses any rows multiplied by the joins
			// to one per template item.
			var result = await TELNOROQueryAsync<CHECKLIST_ITEM>(@"SELECT @P0 AS CATEGORY_ID,
				A.CHECKLISTTMPL_ITEM_RECID AS REC_ID, A.CHECKLISTTMPL_SECT_RECID AS PARENT_RECID, C.CHECKLISTTMPL_GROUP_RECID AS GRP_RECID, D.CHECKLISTTMPL_RECID AS TMPL_RECID,
				A.CHECKLISTITEM_CODE, A.CHECKLISTITEM_DESC AS DESCRIPTION, A.SEQ_NUMBER, A.PRIORITY_STATUS,
				B.CHECKLISTITEM_RECID, B.OTHER_REF_4 AS HASHTAG,
				F.REC_ID AS TRX_RECID, F.COMMENTS AS COMMENTS, IFNULL(F.COMPLIANCE, 0) AS COMPLIANCE, IFNULL(F.NOT_APPLICABLE, 0) AS NOT_APPLICABLE, IFNULL(F.NC, 0) AS NC, IFNULL(F.OBS, 0) AS OBS, IFNULL(F.DEF, 0) AS DEF, IFNULL(F.NOT_SEEN, 0) AS NOT_SEEN, F.INSPCOND_CODE, 
				G.ISSUED_DATE, G.DUE_DATE, G.LOC_ID, G.ACTION_TAKEN, G.RESOURCES, G.TRANSFERRED AS IS_TRANSFER
				FROM TELNORO_REG_CHECKLIST_TMPL_ITEM A
				INNER JOIN TELNORO_REG_CHECKLIST_ITEM B ON A.CHECKLISTITEM_RECID = B.CHECKLISTITEM_RECID
				INNER JOIN TELNORO_REG_CHECKLIST_TMPL_SECT C ON A.CHECKLISTTMPL_SECT_RECID = C.CHECKLISTTMPL_SECT_RECID
				INNER JOIN TELNORO_REG_CHECKLIST_TMPL_GROUP D ON C.CHECKLISTTMPL_GROUP_RECID = D.CHECKLISTTMPL_GROUP_RECID
				INNER JOIN TELNORO_RPT_VETTING_CHECKLISTGRP E ON D.CHECKLISTTMPL_RECID = E.CHECKLISTTMPL_RECID
				LEFT JOIN TELNORO_RPT_VETTING_CHECKLIST F ON F.REC_DELETED = 0 AND E.REC_ID = F.VETTCHECKLISTGRP_RECID AND A.CHECKLISTTMPL_ITEM_RECID = F.CHECKLISTTMPL_ITEM_RECID
				LEFT JOIN TELNORO_RPT_VETTING_CHECKLIST_TRX G ON G.REC_DELETED = 0 AND F.REC_ID = G.RPT_REC AND G.CATEGORY_ID = @P0
				WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND D.REC_DELETED = 0 AND E.REC_DELETED = 0 AND E.REC_ID = @P1
				GROUP BY A.CHECKLISTTMPL_ITEM_RECID
				ORDER BY A.SEQ_NUMBER ASC",
				cat_id, info.VETTCHECKLISTGRP_RECID);

			// With no items there is nothing to look up. Returning here also avoids building an
			// empty IN list.
			if (result.Count == 0) return result;
			var inspcond = result
				.Select(x => x.INSPCOND_CODE)
				.Distinct()
				.Where(x => (x != null))
				.ToArray();
			// inspconds stays null only when no item has a condition code. The loop below reads it
			// only for items whose code is not null, so it is never reached while null.
			var inspconds = inspcond.Length == 0 ? null : await TELNOROQueryAsync<TELNORO_REG_INSP_OVERALL_CONDITION>(
				@"SELECT INSPCOND_CODE, INSPCOND_DESCRIPTION FROM TELNORO_REG_INSP_OVERALL_CONDITION WHERE REC_DELETED = 0 AND INSPCOND_CODE IN (" + DbItemIdCombine(inspcond) + ")");
			foreach (var item in result)
			{
				if (item.INSPCOND_CODE != null)
					item.INSPCOND_DESCRIPTION = inspconds.FirstOrDefault(x => x.INSPCOND_CODE == item.INSPCOND_CODE)?.INSPCOND_DESCRIPTION;
				item.Revert();
			}
			// Items never saved pass a null TRX_RECID. Documents are grouped by ITEM_ID and
			// appended to the item whose TRX_RECID matches. The ?. operators skip groups with no
			// matching item and items without a DOCUMENT_MANAGER.
			var docs = await DocumentManager.GetDocumentAsync(cat_id, result.Select(x => x.TRX_RECID).ToArray());
			docs.GroupBy(x => x.ITEM_ID).ForEach(x =>
			{
				result.FirstOrDefault(v => v.TRX_RECID == x.Key)?.DOCUMENT_MANAGER?.Append(x);
			});
			return result;
		}

		/// <summary>
		/// Loads the loose items of a report from the NC, observation and deficiency tables. Each
		/// row gets the category id of its source table.
		/// </summary>
		public static async Task<List<CHECKLIST_ITEM>> GetChecklistNewItemAsync(REPORT_INFO info)
		{
			// The same AU/IA choice is made in ExecuteChecklistNewItemAsync, so rows saved there
			// are found here.
			bool au = info.CATEGORY_ID == Report.ReportAUId;
			// Each branch marks its kind by setting one of NC, OBS or DEF to -1 and the others to
			// 0. Observation text comes from its remark row; the other two kinds hold it on the
			// main record. The code is built from SEQ_NUMBER: sequence 3 gives "New Item 3". Rows
			// are sorted by creation date across all three sources.
			var result = await TELNOROQueryAsync<CHECKLIST_ITEM>(@"SELECT CATEGORY_ID, TRX_RECID, SEQ_NUMBER, ('New Item ' || SEQ_NUMBER) AS CHECKLISTITEM_CODE, COMMENTS AS DESCRIPTION, 'New Item' AS HASHTAG,
				COMMENTS, ISSUED_DATE, DUE_DATE, ACTION_TAKEN, RESOURCES, NC, OBS, DEF, LOC_ID, INSPCOND_CODE, IS_TRANSFER FROM
					
					(SELECT @P0 AS CATEGORY_ID,
					A.REC_ID AS TRX_RECID, A.SEQ_NUMBER, A.DESCRIPTION AS COMMENTS,
					A.ISSUED_DATE, A.COMPLETION_DUE_DATE AS DUE_DATE,
					B.ACTION_TAKEN, A.RESOURCES,
					C.LOC_ID, C.INSPCOND_CODE, C.TRANSFERRED AS IS_TRANSFER, A.REC_CREDATE,
					-1 AS NC, 0 AS OBS, 0 AS DEF
					FROM TELNORO_RPT_CARNC A INNER JOIN TELNORO_RPT_VSLACTION B ON A.REC_ID = B.RPT_REC
					INNER JOIN TELNORO_RPT_VETTING_CHECKLIST_TRX C ON A.REC_ID = C.RPT_REC
					WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND C.CATEGORY_ID = @P0 AND A.RPT_REC = @P3
					GROUP BY A.REC_ID
					
					UNION ALL 
					SELECT @P1 AS CATEGORY_ID,
					A.REC_ID AS TRX_RECID, A.SEQ_NUMBER, B.DESCRIPTION AS COMMENTS,
					A.OBS_ISSUED_TO AS ISSUED_DATE, A.COMPLETION_DUE_DATE AS DUE_DATE,
					C.ACTION_TAKEN, A.RESOURCES,
					D.LOC_ID, D.INSPCOND_CODE, D.TRANSFERRED AS IS_TRANSFER, A.REC_CREDATE,
					0 AS NC, -1 AS OBS, 0 AS DEF
					FROM TELNORO_RPT_OBSERVATION A INNER JOIN TELNORO_RPT_OBSERVATION_REMARK B ON A.REC_ID = B.RPT_REC
					INNER JOIN TELNORO_RPT_VSLACTION C ON A.REC_ID = C.RPT_REC
					INNER JOIN TELNORO_RPT_VETTING_CHECKLIST_TRX D ON A.REC_ID = D.RPT_REC
					WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND D.REC_DELETED = 0 AND D.CATEGORY_ID = @P1 AND A.RPT_REC = @P3
					GROUP BY A.REC_ID
					
					UNION ALL
					SELECT @P2 AS CATEGORY_ID,
					A.REC_ID AS TRX_RECID, A.SEQ_NUMBER, A.DEF_DESCRIPTION AS COMMENTS,
					A.DEF_ISSUED_TO AS ISSUED_DATE, A.COMPLETION_DUE_DATE AS DUE_DATE,
					B.ACTION_TAKEN, A.RESOURCES,
					C.LOC_ID, C.INSPCOND_CODE, C.TRANSFERRED AS IS_TRANSFER, A.REC_CREDATE,
					0 AS NC, 0 AS OBS, -1 AS DEF
					FROM TELNORO_RPT_DEFICIENCY A INNER JOIN TELNORO_RPT_VSLACTION B ON A.REC_ID = B.RPT_REC
					INNER JOIN TELNORO_RPT_VETTING_CHECKLIST_TRX C ON A.REC_ID = C.RPT_REC
					WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND C.CATEGORY_ID = @P2 AND A.RPT_REC = @P3
					GROUP BY A.REC_ID)
				
				ORDER BY REC_CREDATE ASC",
				au ? AUNCId : IANCId, au ? AUObsId : IAObsId, au ? AUDefId : IADefId, info.RPT_REC);
			// Same early return as in GetChecklistItemAsync: no IN query and no document lookup
			// when nothing was found.
			if (result.Count == 0) return result;
			
			var inspcond = result
				.Select(x => x.INSPCOND_CODE)
				.Distinct()
				.Where(x => (x != null))
				.ToArray();
			var inspconds = (inspcond.Length == 0) ? null : await TELNOROQueryAsync<TELNORO_REG_INSP_OVERALL_CONDITION>(
				@"SELECT INSPCOND_CODE, INSPCOND_DESCRIPTION FROM TELNORO_REG_INSP_OVERALL_CONDITION WHERE REC_DELETED = 0 AND INSPCOND_CODE IN (" + DbItemIdCombine(inspcond) + ")");
			foreach (var item in result)
			{
				// This flag routes the item at save time. ExecuteChecklistItemAsync skips loose
				// items, and ExecuteChecklistNewItemAsync only handles loose ones.
				item.IS_LOOSE_ITEM = true;
				if (item.INSPCOND_CODE != null)
					item.INSPCOND_DESCRIPTION = inspconds.FirstOrDefault(x => x.INSPCOND_CODE == item.INSPCOND_CODE)?.INSPCOND_DESCRIPTION;
				item.Revert();
			}
			// Unlike the template-item loader, this document lookup passes only the record ids,
			// with no category.
			var docs = await DocumentManager.GetDocumentAsync(result.Select(x => x.TRX_RECID).ToArray());
			docs.GroupBy(x => x.ITEM_ID).ForEach(x =>
			{
				result.FirstOrDefault(v => v.TRX_RECID == x.Key)?.DOCUMENT_MANAGER?.Append(x);
			});
			return result;
		}

		/// <summary>
		/// Single-item convenience overload that wraps the item in a one-element array.
		/// </summary>
		public static Task<int> ExecuteChecklistItemAsync(REPORT_INFO report, CHECKLIST_ITEM item, DateTime datetime, bool force_update = false)
		{
			return ExecuteChecklistItemAsync(report, new CHECKLIST_ITEM[] { item }, datetime, force_update);
		}

		/// <summary>
		/// Saves answers to template items on a thread-pool task and returns how many items were
		/// written. The database calls inside the task are synchronous.
		/// </summary>
		public static Task<int> ExecuteChecklistItemAsync(REPORT_INFO info, IEnumerable<CHECKLIST_ITEM> collection, DateTime datetime, bool force_update = false)
		{
			return Task.Run(() =>
			{
				int i = 0;
				string category = info.CATEGORY_ID == Report.ReportAUId ? AUItemId : IAItemId;
				foreach (var item in collection)
				{
					// Only items that are not transferred, not loose, and either changed or forced
					// are saved. The single | evaluates HasChanges even when force_update is true.
					if (item.IS_TRANSFER == 0 && !item.IS_LOOSE_ITEM && (item.HasChanges() | force_update))
					{
						// An item with an existing TRX_RECID keeps that id as REC_ID; a new one
						// gets a fresh id. Exactly the flag for the chosen index is -1: index 3
						// gives OBS -1 and the other five 0. An index of -1 leaves all six at 0.
						// Newlines are stored as \r\n.
						var rec = new TELNORO_RPT_VETTING_CHECKLIST
						{
							REC_ID = item.TRX_RECID ?? NewId(),
							VETTCHECKLISTGRP_RECID = info.VETTCHECKLISTGRP_RECID,
							CHECKLISTTMPL_ITEM_RECID = item.REC_ID,
							COMMENTS = item.INPUT_COMMENTS?.Replace("\n", "\r\n"),
							COMPLIANCE = item.INPUT_CATEGORY_INDEX == CompIndex ? -1 : 0,
							NOT_APPLICABLE = item.INPUT_CATEGORY_INDEX == NAIndex ? -1 : 0,
							NC = item.INPUT_CATEGORY_INDEX == NCIndex ? -1 : 0,
							OBS = item.INPUT_CATEGORY_INDEX == ObsIndex ? -1 : 0,
							DEF = item.INPUT_CATEGORY_INDEX == DefIndex ? -1 : 0,
							NOT_SEEN = item.INPUT_CATEGORY_INDEX == NSIndex ? -1 : 0,
							INSPCOND_CODE = item.INPUT_INSPCOND_CODE,
							REC_DELETED = 0,
							REC_REVDBID = AppSetting.DB_ID,
							REC_CREATOR = AppSetting.USER.USERID,
							REC_CREDATE = datetime,
							REC_REVISOR = AppSetting.USER.USERID,
							REC_REVDATE = datetime,
							REC_REPLDATE = datetime
						};
						// The transaction row gets a new REC_ID on every call. That id is only
						// used when inserting; an existing row is matched on RPT_REC below.
						var trx = new TELNORO_RPT_VETTING_CHECKLIST_TRX
						{
							REC_ID = NewId(),
							RPT_REC = rec.REC_ID,
							ROOT_REC = info.RPT_REC,
							CATEGORY_ID = category,
							ISSUED_DATE = item.INPUT_ISSUED_DATE,
							DUE_DATE = item.INPUT_DUE_DATE,
							LOC_ID = item.INPUT_LOC_ID,
							ACTION_TAKEN = item.INPUT_ACTION_TAKEN?.Replace("\n", "\r\n"),
							RESOURCES = item.INPUT_RESOURCES,
							REC_DELETED = 0,
							REC_REVDBID = AppSetting.DB_ID,
							REC_CREATOR = AppSetting.USER.USERID,
							REC_CREDATE = datetime,
							REC_REVISOR = AppSetting.USER.USERID,
							REC_REVDATE = datetime,
							REC_REPLDATE = datetime
						};
						// TRX_RECID decides insert or update. The update writes only the listed
						// columns, so REC_CREATOR and REC_CREDATE keep their first values.
						if (item.TRX_RECID == null)
						{
							TELNOROExecute(ScriptPrepare(rec).ToInsertCommand());
						}
						else
						{
							TELNOROExecute(ScriptPrepare(rec)
								.Select(x => new object[] {
								x.REC_ID, x.COMMENTS,
								x.COMPLIANCE, x.NOT_APPLICABLE, x.NC, x.OBS, x.DEF, x.NOT_SEEN,
								x.INSPCOND_CODE, x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE
								}).ToUpdateCommand());
						}
						// The existence check and the update are both keyed on RPT_REC, since this
						// call's new trx REC_ID would not match a stored row. CATEGORY_ID is not
						// in the update list.
						if (TELNOROFirstOrDefault(@"SELECT 1 FROM TELNORO_RPT_VETTING_CHECKLIST_TRX WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", trx.RPT_REC) == null)
						{
							TELNOROExecute(ScriptPrepare(trx).ToInsertCommand());
						}
						else
						{
							TELNOROExecute(ScriptPrepare(trx)
								.SetPK(x => x.RPT_REC)
								.Select(x => new object[] {
									x.RPT_REC,
									x.ISSUED_DATE, x.DUE_DATE,
									x.LOC_ID, x.ACTION_TAKEN, x.RESOURCES,
									x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE
								}).ToUpdateCommand());
						}
						// TRX_RECID is set in the same call that hands it to the document manager,
						// so a later save of this item takes the update path.
						item.DOCUMENT_MANAGER.SetItemId(item.TRX_RECID = rec.REC_ID);
						item.DOCUMENT_MANAGER.SetCategoryId(category);
						item.Commit();
						// Each saved item's documents get a timestamp i milliseconds after
						// datetime: the first item +0 ms, the second +1 ms, and so on.
						DocumentManager.Save(item.DOCUMENT_MANAGER, datetime.AddMilliseconds(i));
						++i;
					}
				}
				return i;
			});
		}

		/// <summary>
		/// Single-item convenience overload that wraps the item in a one-element array.
		/// </summary>
		public static Task<int> ExecuteChecklistNewItemAsync(REPORT_INFO info, CHECKLIST_ITEM item, DateTime datetime)
		{
			return ExecuteChecklistNewItemAsync(info, new CHECKLIST_ITEM[] { item }, datetime);
		}

		/// <summary>
		/// Saves loose items as NC, observation or deficiency records, plus their action and
		/// transaction rows. Returns how many items were written.
		/// </summary>
		public static Task<int> ExecuteChecklistNewItemAsync(REPORT_INFO info, IEnumerable<CHECKLIST_ITEM> collection, DateTime datetime)
		{
			return Task.Run(() =>
			{
				// seq stays 1 and is written to VSL_OFF_SPECIFIC on NC and observation rows. i
				// counts saved items for the return value and the document timestamps.
				int seq = 1, i = 0;
				// Counts the report's undeleted NC, deficiency and observation rows together. New
				// items are numbered on from that count: with 4 existing rows, the first new item
				// gets 5 and the next gets 6.
				decimal count = (decimal)TELNOROFirstOrDefault(@"SELECT COUNT(*) AS COUNT FROM
					(SELECT 1 FROM TELNORO_RPT_CARNC WHERE REC_DELETED = 0 AND RPT_REC = @P0
					UNION ALL
					SELECT 1 FROM TELNORO_RPT_DEFICIENCY WHERE REC_DELETED = 0 AND RPT_REC = @P0
					UNION ALL
					SELECT 1 FROM TELNORO_RPT_OBSERVATION WHERE REC_DELETED = 0 AND RPT_REC = @P0)",
					info.RPT_REC)["COUNT"];
				foreach (var item in collection)
				{
					// Only loose items that changed are saved, and items whose IS_TRANSFER is -1
					// are skipped. There is no force flag here.
					if (item.IS_TRANSFER != -1 && item.IS_LOOSE_ITEM && item.HasChanges())
					{
						string rec_id = null, rec_rpt_rec = info.RPT_REC, category = null;
						if (item.TRX_RECID == null)
						{
							// Only new records take a number. The update lists below leave out
							// SEQ_NUMBER, so existing records keep theirs.
							++count;
						}
						// The category chosen on the item picks which table is written. rec_id and
						// category are set in each branch and used by the action, transaction and
						// document steps that follow.
						if (item.INPUT_CATEGORY_INDEX == NCIndex)
						{
							// STATUS_CODE takes "4" when INPUT_DUE_DATE is later than datetime and
							// "10" otherwise. The observation and deficiency branches make the
							// same choice.
							var nc = new TELNORO_RPT_CARNC
							{
								REC_ID = rec_id = item.TRX_RECID ?? NewId(),
								RPT_REC = rec_rpt_rec,
								SEQ_NUMBER = count,
								DESCRIPTION = item.INPUT_COMMENTS?.Replace("\n", "\r\n"),
								CATEGORY = "1",
								STATUS_CODE = (item.INPUT_DUE_DATE > datetime) ? "4" : "10",
								ISSUED_DATE = item.INPUT_ISSUED_DATE,
								COMPLETION_DUE_DATE = item.INPUT_DUE_DATE,
								VSL_OFF_SPECIFIC = seq,
								ISACTION_REQUIRE = 0,
								RESOURCES = item.INPUT_RESOURCES,
								REC_DELETED = 0,
								REC_REVDBID = AppSetting.DB_ID,
								REC_CREATOR = AppSetting.USER.USERID,
								REC_CREDATE = datetime,
								REC_REVISOR = AppSetting.USER.USERID,
								REC_REVDATE = datetime,
								REC_REPLDATE = datetime
							};
							category = info.CATEGORY_ID == Report.ReportAUId ? AUNCId : IANCId;
							if (item.TRX_RECID == null)
							{
								TELNOROExecute(ScriptPrepare(nc).ToInsertCommand());
							}
							else
							{
								TELNOROExecute(ScriptPrepare(nc)
									.Select(x => new object[] {
									x.REC_ID, x.DESCRIPTION, x.STATUS_CODE,
									x.ISSUED_DATE, x.COMPLETION_DUE_DATE, x.RESOURCES,
									x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE
									}).ToUpdateCommand());
							}
						}
						else if (item.INPUT_CATEGORY_INDEX == ObsIndex)
						{
							// The observation record holds no text itself. The comments go in the
							// separate remark row built below.
							var obs = new TELNORO_RPT_OBSERVATION
							{
								REC_ID = rec_id = item.TRX_RECID ?? NewId(),
								RPT_REC = rec_rpt_rec,
								SEQ_NUMBER = count,
								STATUS_CODE = (item.INPUT_DUE_DATE > datetime) ? "4" : "10",
								OBS_ISSUED_TO = item.INPUT_ISSUED_DATE,
								COMPLETION_DUE_DATE = item.INPUT_DUE_DATE,
								VSL_OFF_SPECIFIC = seq,
								ISACTION_REQUIRE = 0,
								RESOURCES = item.INPUT_RESOURCES,
								REC_DELETED = 0,
								REC_REVDBID = AppSetting.DB_ID,
								REC_CREATOR = AppSetting.USER.USERID,
								REC_CREDATE = datetime,
								REC_REVISOR = AppSetting.USER.USERID,
								REC_REVDATE = datetime,
								REC_REPLDATE = datetime
							};
							var rem = new TELNORO_RPT_OBSERVATION_REMARK
							{
								REC_ID = NewId(),
								RPT_REC = obs.REC_ID,
								DESCRIPTION = item.INPUT_COMMENTS?.Replace("\n", "\r\n"),
								REC_DELETED = 0,
								REC_REVDBID = AppSetting.DB_ID,
								REC_CREATOR = AppSetting.USER.USERID,
								REC_CREDATE = datetime,
								REC_REVISOR = AppSetting.USER.USERID,
								REC_REVDATE = datetime,
								REC_REPLDATE = datetime
							};
							category = info.CATEGORY_ID == Report.ReportAUId ? AUObsId : IAObsId;
							if (item.TRX_RECID == null)
							{
								TELNOROExecute(ScriptPrepare(obs).ToInsertCommand());
							}
							else
							{
								TELNOROExecute(ScriptPrepare(obs)
									.Select(x => new object[] {
									x.REC_ID, x.STATUS_CODE,
									x.OBS_ISSUED_TO, x.COMPLETION_DUE_DATE, x.RESOURCES,
									x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE
									}).ToUpdateCommand());
							}
							// The remark row is matched on the observation's id through RPT_REC,
							// so an existing remark has its description replaced instead of
							// gaining a second row.
							if (TELNOROFirstOrDefault(@"SELECT 1 FROM TELNORO_RPT_OBSERVATION_REMARK WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", rem.RPT_REC) == null)
							{
								TELNOROExecute(ScriptPrepare(rem).ToInsertCommand());
							}
							else
							{
								TELNOROExecute(ScriptPrepare(rem)
									.SetPK(x => x.RPT_REC)
									.Select(x => new object[] {
										x.RPT_REC,
										x.DESCRIPTION,
										x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE
									}).ToUpdateCommand());
							}
						}
						else if (item.INPUT_CATEGORY_INDEX == DefIndex)
						{
							// Deficiency records carry no VSL_OFF_SPECIFIC, unlike the NC and
							// observation records.
							var def = new TELNORO_RPT_DEFICIENCY
							{
								REC_ID = rec_id = item.TRX_RECID ?? NewId(),
								RPT_REC = rec_rpt_rec,
								SEQ_NUMBER = count,
								DEF_DESCRIPTION = item.INPUT_COMMENTS?.Replace("\n", "\r\n"),
								STATUS_CODE = (item.INPUT_DUE_DATE > datetime) ? "4" : "10",
								DEF_ISSUED_TO = item.INPUT_ISSUED_DATE,
								COMPLETION_DUE_DATE = item.INPUT_DUE_DATE,
								ISACTION_REQUIRE = 0,
								RESOURCES = item.INPUT_RESOURCES,
								REC_DELETED = 0,
								REC_REVDBID = AppSetting.DB_ID,
								REC_CREATOR = AppSetting.USER.USERID,
								REC_CREDATE = datetime,
								REC_REVISOR = AppSetting.USER.USERID,
								REC_REVDATE = datetime,
								REC_REPLDATE = datetime
							};
							category = info.CATEGORY_ID == Report.ReportAUId ? AUDefId : IADefId;
							if (item.TRX_RECID == null)
							{
								TELNOROExecute(ScriptPrepare(def).ToInsertCommand());
							}
							else
							{
								TELNOROExecute(ScriptPrepare(def)
									.Select(x => new object[] {
									x.REC_ID, x.DEF_DESCRIPTION, x.STATUS_CODE,
									x.DEF_ISSUED_TO, x.COMPLETION_DUE_DATE, x.RESOURCES,
									x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE
									}).ToUpdateCommand());
							}
						}
						else
						{
							// Compliance, not applicable, not seen or no choice (-1) cannot be
							// stored as loose items. The throw faults the returned task, and items
							// later in the collection are not processed.
							throw new InputException("Category is not valid");
						}
						// The INVOLVE flags use 1/0, not the -1/0 of the flag columns. A
						// deficiency sets neither flag.
						var act = new TELNORO_RPT_VSLACTION
						{
							REC_ID = NewId(),
							RPT_REC = rec_id,
							ACTION_TAKEN = item.INPUT_ACTION_TAKEN?.Replace("\n", "\r\n"),
							INVOLVE_CAR = (item.INPUT_CATEGORY_INDEX == NCIndex) ? 1 : 0,
							INVOLVE_OBSERVATION = (item.INPUT_CATEGORY_INDEX == ObsIndex) ? 1 : 0,
							COMPLETED = 0,
							REC_DELETED = 0,
							REC_REVDBID = AppSetting.DB_ID,
							REC_CREATOR = AppSetting.USER.USERID,
							REC_CREDATE = datetime,
							REC_REVISOR = AppSetting.USER.USERID,
							REC_REVDATE = datetime,
							REC_REPLDATE = datetime
						};
						// Loose items keep their location and condition on this transaction row,
						// with TRANSFERRED set to 0.
						var trx = new TELNORO_RPT_VETTING_CHECKLIST_TRX
						{
							REC_ID = NewId(),
							RPT_REC = rec_id,
							ROOT_REC = rec_rpt_rec,
							CATEGORY_ID = category,
							LOC_ID = item.INPUT_LOC_ID,
							INSPCOND_CODE = item.INPUT_INSPCOND_CODE,
							TRANSFERRED = 0,
							REC_DELETED = 0,
							REC_REVDBID = AppSetting.DB_ID,
							REC_CREATOR = AppSetting.USER.USERID,
							REC_CREDATE = datetime,
							REC_REVISOR = AppSetting.USER.USERID,
							REC_REVDATE = datetime,
							REC_REPLDATE = datetime
						};
						// The action row is matched on the record id through RPT_REC; an existing
						// one gets only its ACTION_TAKEN and revision fields updated.
						if (TELNOROFirstOrDefault(@"SELECT 1 FROM TELNORO_RPT_VSLACTION WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", act.RPT_REC) == null)
						{
							TELNOROExecute(ScriptPrepare(act).ToInsertCommand());
						}
						else
						{
							TELNOROExecute(ScriptPrepare(act)
								.SetPK(x => x.RPT_REC)
								.Select(x => new object[] {
									x.RPT_REC,
									x.ACTION_TAKEN,
									x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE
								}).ToUpdateCommand());
						}
						// Same RPT_REC match for the transaction row; an update changes only
						// location, condition and revision fields.
						if (TELNOROFirstOrDefault(@"SELECT 1 FROM TELNORO_RPT_VETTING_CHECKLIST_TRX WHERE REC_DELETED = 0 AND RPT_REC = @P0 LIMIT 1", trx.RPT_REC) == null)
						{
							TELNOROExecute(ScriptPrepare(trx).ToInsertCommand());
						}
						else
						{
							TELNOROExecute(ScriptPrepare(trx)
								.SetPK(x => x.RPT_REC)
								.Select(x => new object[] {
									x.RPT_REC,
									x.LOC_ID, x.INSPCOND_CODE,
									x.REC_REVISOR, x.REC_REVDATE, x.REC_REPLDATE
								}).ToUpdateCommand());
						}
						// A new item takes the number it was stored with. The code is built the
						// same way the loader builds it, so count 5 gives "New Item 5" both here
						// and after reloading.
						if (item.TRX_RECID == null)
						{
							item.SEQ_NUMBER = count;
							item.CHECKLISTITEM_CODE = string.Format("New Item {0}", count);
						}
						// As in ExecuteChecklistItemAsync, the record id is written back so later
						// saves of this item take the update paths.
						item.DOCUMENT_MANAGER.SetItemId(item.TRX_RECID = rec_id);
						item.DOCUMENT_MANAGER.SetCategoryId(category);
						item.Commit();
						DocumentManager.Save(item.DOCUMENT_MANAGER, datetime.AddMilliseconds(i));
						++i;
					}
				}
				return i;
			});
		}

		/// <summary>
		/// Sets done and total counts on each template, group and section. Items are matched
		/// through TMPL_RECID, GRP_RECID and PARENT_RECID, and an item counts as done once
		/// INPUT_CATEGORY_INDEX is not -1. Each node scans the whole item list twice.
		/// </summary>
		public static void SetChecklistItemCount(IEnumerable<CHECKLIST> templates, IEnumerable<CHECKLIST> groups, IEnumerable<CHECKLIST> sections, IEnumerable<CHECKLIST_ITEM> items)
		{
			foreach (var template in templates)
			{
				template.DONEITEM_COUNT = items.Count(x => x.TMPL_RECID == template.REC_ID && x.INPUT_CATEGORY_INDEX != -1);
				template.ITEM_COUNT = items.Count(x => x.TMPL_RECID == template.REC_ID);
			}
			foreach (var group in groups)
			{
				group.DONEITEM_COUNT = items.Count(x => x.GRP_RECID == group.REC_ID && x.INPUT_CATEGORY_INDEX != -1);
				group.ITEM_COUNT = items.Count(x => x.GRP_RECID == group.REC_ID);
			}
			foreach (var section in sections)
			{
				section.DONEITEM_COUNT = items.Count(x => x.PARENT_RECID == section.REC_ID && x.INPUT_CATEGORY_INDEX != -1);
				section.ITEM_COUNT = items.Count(x => x.PARENT_RECID == section.REC_ID);
			}
		}

		/// <summary>
		/// Hashtags are matched by REC_ID against each item's HASHTAG. That is OTHER_REF_4 for
		/// template items and "New Item" for loose ones; done counts follow the same -1 rule as
		/// above.
		/// </summary>
		public static void SetHashtagItemCount(IEnumerable<CHECKLIST> hashtags, IEnumerable<CHECKLIST_ITEM> items)
		{
			foreach (var hashtag in hashtags)
			{
				hashtag.DONEITEM_COUNT = items.Count(x => x.HASHTAG == hashtag.REC_ID && x.INPUT_CATEGORY_INDEX != -1);
				hashtag.ITEM_COUNT = items.Count(x => x.HASHTAG == hashtag.REC_ID);
			}
		}
	}
}
