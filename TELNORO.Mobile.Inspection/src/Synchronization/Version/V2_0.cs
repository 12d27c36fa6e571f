/*
 * Registers, in a fixed order, the sync commands that pair api endpoints with local tables or
 * queries, and the replicate commands whose get URIs embed the last sync date and, for report
 * tables, the vessel id. OnCompletionAsync then works on the connection the Context's allocator
 * returns as "Db". It stamps changed transaction rows as transferred and soft-deletes child rows
 * whose parent is soft-deleted or missing, parents before children. It then removes orphaned
 * document links with their cached folders and finally tries to purge REC_DELETED = -1 rows from
 * each SQLite table. The static BindParameter fields feed the URI templates, and the static
 * helpers need only a Context.
 */
using TELNORO.Common.Utilities.Extension;
using Replicator;
using Replicator.Resource.DbClient;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Command = TELNORO.Mobile.Infrastructure.Synchronization.SyncInstructor.Command;
using DocumentCommand = TELNORO.Mobile.Infrastructure.Synchronization.DocumentInstructor.Command;
using ReplicateCommand = TELNORO.Mobile.Infrastructure.Synchronization.ReplicateInstructor.Command;

namespace TELNORO.Mobile.Inspection.Synchronization.Version
{
    /// <summary>
    /// The class keeps no instance fields; what varies per run is read from the Context passed to
    /// OnCompletionAsync and from the GlobalEnvironment entries named by the two BindParameter
    /// fields.
    /// </summary>
    public class V2_0 : VersionBuilder
    {
        /// <summary>
        /// VersionString and Release are constants of this version; Release builds a new DateTime
        /// on each read, always with the same value.
        /// </summary>
        public override string VersionString => "2.0";
        public override DateTime Release => new DateTime(2022, 3, 31);
        
        /// <summary>
        /// Commands are added to the builder in the order written here, sync region first and
        /// replicate region second. The note on api/report/update/main depends on that order, so
        /// moving a registration changes its position relative to the tables that note refers to.
        /// </summary>
        public override void OnCommandCreating(Builder builder)
        {
            #region sync

            // Unlike the queries below, this one has no @LAST_SYNCDATE filter: each live row
            // (REC_DELETED = 0) is selected on every sync, and the current @SYNCDATE is added to
            // it as DB_SYNCDATE and as REC_REVDATE. The two strings after the query name the table
            // and its key column, in the same positions SetTable uses.
            builder.Add<Command>().SetUri("api/configuration/dbinfo")
                .SetQuery("SELECT *, @SYNCDATE AS DB_SYNCDATE, @SYNCDATE AS REC_REVDATE FROM TELNORO_DBS_DATABASEINFO WHERE REC_DELETED = 0", "TELNORO_DBS_DATABASEINFO", "REC_ID");
            // Keyed by the three names DB_ID, APPKEY_ID and PRODUCT_CODE; the replicate region
            // registers the same table with the same three names, followed by KEY_VALUE as its
            // only extra column.
            builder.Add<Command>().SetUri("api/configuration/appsettings")
                .SetTable("TELNORO_CONFIG_APPSETTINGS", "DB_ID", "APPKEY_ID", "PRODUCT_CODE");

            // The document command gets only a URI here; no table, key or query is attached to it
            // in this file.
            builder.Add<DocumentCommand>().SetUri($"api/document");

            // TELNORO_RPT_MAIN is registered here ahead of the report child tables, whose rows the
            // completion cascades link back to it through RPT_REC.
            builder.Add<Command>().SetUri("api/report/main")
                .SetTable("TELNORO_RPT_MAIN", "REC_ID");
            builder.Add<Command>().SetUri("api/report/audit/inspect")
                .SetTable("TELNORO_RPT_AUDIT_INSPECT", "REC_ID");
            builder.Add<Command>().SetUri("api/report/doneby")
                .SetTable("TELNORO_RPT_DONEBY_INFO", "REC_ID");
            builder.Add<Command>().SetUri("api/report/checklist/group")
                .SetTable("TELNORO_RPT_VETTING_CHECKLISTGRP", "REC_ID");

            // The LEFT JOIN adds five TRX columns to each checklist row and keeps rows with no TRX
            // match, whose added columns are then NULL. The join also requires equal REC_DELETED,
            // so a live checklist row never takes values from a soft-deleted TRX row. GROUP BY
            // A.REC_ID keeps one row per checklist record: if two TRX rows match, SQLite returns a
            // single row whose B columns come from one of them.
            builder.Add<Command>().SetUri("api/report/checklist")
                .SetQuery(@"SELECT A.*, B.ISSUED_DATE, B.DUE_DATE, B.LOC_ID, B.ACTION_TAKEN, B.RESOURCES
FROM TELNORO_RPT_VETTING_CHECKLIST A
LEFT JOIN TELNORO_RPT_VETTING_CHECKLIST_TRX B ON A.REC_ID = B.RPT_REC AND A.REC_DELETED = B.REC_DELETED
WHERE A.REC_REVDATE > @LAST_SYNCDATE GROUP BY A.REC_ID", "TELNORO_RPT_VETTING_CHECKLIST", "REC_ID");

            // TELNORO_RPT_CARNC is split into two commands by the parent report's ITEM_CODE: rows
            // under reports with ITEM_CODE 28, 48, 25 or 46 go here with TRX location and
            // condition, and the rest go to api/report/event/carnc. The INNER JOIN drops rows
            // whose report is absent or has a different REC_DELETED value, while the LEFT JOIN
            // keeps rows with no TRX match.
            builder.Add<Command>().SetUri("api/report/checklist/carnc")
                .SetQuery(@"SELECT A.*, C.LOC_ID, C.INSPCOND_CODE FROM TELNORO_RPT_CARNC A
INNER JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
LEFT JOIN TELNORO_RPT_VETTING_CHECKLIST_TRX C ON A.REC_DELETED = C.REC_DELETED AND A.REC_ID = C.RPT_REC
WHERE A.REC_DELETED = B.REC_DELETED AND B.ITEM_CODE IN (28, 48, 25, 46) AND A.REC_REVDATE > @LAST_SYNCDATE GROUP BY A.REC_ID", "TELNORO_RPT_CARNC", "REC_ID");
            builder.Add<Command>().SetUri("api/report/checklist/observation")
                .SetTable("TELNORO_RPT_OBSERVATION", "REC_ID");
            // The INNER JOIN sends a remark only if a TRX row with CATEGORY_ID 3203 or 3253 shares
            // its RPT_REC; that pair is the one DeleteDocument passes for TELNORO_RPT_OBSERVATION.
            // Both sides join on RPT_REC, so all remarks of one parent match the same TRX rows,
            // and GROUP BY A.REC_ID reduces each remark to one row.
            builder.Add<Command>().SetUri("api/report/checklist/observation/remark")
                .SetQuery(@"SELECT A.*, B.LOC_ID, B.INSPCOND_CODE FROM TELNORO_RPT_OBSERVATION_REMARK A
INNER JOIN TELNORO_RPT_VETTING_CHECKLIST_TRX B ON A.RPT_REC = B.RPT_REC
WHERE A.REC_DELETED = B.REC_DELETED AND B.CATEGORY_ID IN (3203, 3253) AND A.REC_REVDATE > @LAST_SYNCDATE GROUP BY A.REC_ID", "TELNORO_RPT_OBSERVATION_REMARK", "REC_ID");
            // Here the TRX row must point at the deficiency itself (A.REC_ID = B.RPT_REC) rather
            // than at a shared parent. It must also be in category 3204 or 3254, the pair
            // DeleteDocument passes for TELNORO_RPT_DEFICIENCY. Deficiencies without such a TRX
            // row are left out of this command.
            builder.Add<Command>().SetUri("api/report/checklist/deficiency")
                .SetQuery(@"SELECT A.*, B.LOC_ID, B.INSPCOND_CODE FROM TELNORO_RPT_DEFICIENCY A
INNER JOIN TELNORO_RPT_VETTING_CHECKLIST_TRX B ON A.REC_ID = B.RPT_REC
WHERE A.REC_DELETED = B.REC_DELETED AND B.CATEGORY_ID IN (3204, 3254) AND A.REC_REVDATE > @LAST_SYNCDATE GROUP BY A.REC_ID", "TELNORO_RPT_DEFICIENCY", "REC_ID");

            // Event details get LOC_ID from a TRX row of category '3100' for the same report,
            // matched by RPT_REC and equal REC_DELETED; with no such row LOC_ID is NULL. '3100' is
            // also the category DeleteDocument uses for TELNORO_RPT_MAIN.
            builder.Add<Command>().SetUri("api/report/event")
                .SetQuery(@"SELECT A.*, B.LOC_ID FROM TELNORO_RPT_EVENTDETAIL A
LEFT JOIN TELNORO_RPT_TRX B ON A.REC_DELETED = B.REC_DELETED AND A.RPT_REC = B.RPT_REC AND RPT_CATEGORY_ID = '3100'
WHERE A.REC_REVDATE > @LAST_SYNCDATE GROUP BY A.REC_ID", "TELNORO_RPT_EVENTDETAIL", "REC_ID");
            // Complement of api/report/checklist/carnc: same joins and date filter, but ITEM_CODE
            // NOT IN the same four codes and no TRX columns. Under SQL NULL rules a report whose
            // ITEM_CODE is NULL satisfies neither IN nor NOT IN, so its CARNC rows match neither
            // command.
            builder.Add<Command>().SetUri("api/report/event/carnc")
                .SetQuery(@"SELECT A.* FROM TELNORO_RPT_CARNC A
INNER JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
WHERE A.REC_DELETED = B.REC_DELETED AND B.ITEM_CODE NOT IN (28, 48, 25, 46) AND A.REC_REVDATE > @LAST_SYNCDATE GROUP BY A.REC_ID", "TELNORO_RPT_CARNC", "REC_ID");
            builder.Add<Command>().SetUri("api/report/event/suggestion")
                .SetTable("TELNORO_RPT_SUGGESTION", "REC_ID");
            builder.Add<Command>().SetUri("api/report/event/suggestion/remark")
                .SetTable("TELNORO_RPT_SUGGESTION_REMARK", "REC_ID");
            builder.Add<Command>().SetUri("api/report/event/code")
                .SetTable("TELNORO_RPT_EVENT", "REC_ID");
            // Sent whole, while the completion cascade soft-deletes only causes with CAUSE_TYPE
            // 446 when their report is gone, and cause items only when their own cause is gone.
            builder.Add<Command>().SetUri("api/report/cause")
                .SetTable("TELNORO_RPT_CAUSE", "REC_ID");
            builder.Add<Command>().SetUri("api/report/cause/item")
                .SetTable("TELNORO_RPT_CAUSEITEM", "REC_ID");

            // A TELNORO_RPT_VSLACTION row can hang off a CARNC row, an observation, a deficiency
            // or a report; the INVOLVE_CAR and INVOLVE_OBSERVATION flags decide which, as the
            // cascade in OnCompletionAsync shows.
            builder.Add<Command>().SetUri("api/report/action")
                .SetTable("TELNORO_RPT_MAINACTION", "REC_ID");
            builder.Add<Command>().SetUri("api/report/action/vessel")
                .SetTable("TELNORO_RPT_VSLACTION", "REC_ID");

            // TELNORO_RPT_MAIN is sent a second time under a separate endpoint, after its child
            // tables above have been sent.
            builder.Add<Command>().SetUri("api/report/update/main")
                .SetTable("TELNORO_RPT_MAIN", "REC_ID");

            // Claim and defect tables are keyed by their item id here. The completion cascade
            // matches text rows to their claim or defect by that same item id.
            builder.Add<Command>().SetUri("api/claim")
                .SetTable("TELNORO_CLAIMS", "CLAIM_ITEM_ID");
            builder.Add<Command>().SetUri("api/claim/text")
                .SetTable("TELNORO_CLAIMS_TEXT", "CLAIM_ITEM_ID");
            builder.Add<Command>().SetUri("api/claim/trail")
                .SetTable("TELNORO_CLAIMS_AUDITTRAIL", "CLAIM_ITEM_ID");

            builder.Add<Command>().SetUri("api/defect")
                .SetTable("TELNORO_DEFECTS", "DEFECT_ITEM_ID");
            builder.Add<Command>().SetUri("api/defect/text")
                .SetTable("TELNORO_DEFECTS_TEXT", "DEFECT_ITEM_ID");
            builder.Add<Command>().SetUri("api/defect/trail")
                .SetTable("TELNORO_DEFECTS_AUDITTRAIL", "AUDIT_TRAIL_ID");

            // Findings take LOC_ID from the TRX row of category '3051' that points at the finding
            // itself. Grouping on FINDING_ITEM_ID rather than REC_ID keeps one row per finding.
            builder.Add<Command>().SetUri("api/finding")
                .SetQuery(@"SELECT A.*, B.LOC_ID FROM TELNORO_FINDING A
LEFT JOIN TELNORO_RPT_TRX B ON A.REC_DELETED = B.REC_DELETED AND A.FINDING_ITEM_ID = B.RPT_REC AND B.CATEGORY_ID = '3051'
WHERE A.REC_REVDATE > @LAST_SYNCDATE GROUP BY A.FINDING_ITEM_ID", "TELNORO_FINDING", "FINDING_ITEM_ID");

            #endregion

            #region replicate

            // Each replicate URI ends in LastSyncDateParameter. SetTable gives the local table and
            // the names that follow it, and SetColumn lists further columns of the same table.
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/configsystem/{LastSyncDateParameter}")
                .SetTable("TELNORO_CONFIG_SYSTEM", "SEQ_KEY", "PARAMETER_CODE")
                .SetColumn("MODULE_CODE", "PRIMARY_VALUE", "SECONDARY_VALUE", "DESCRIPTION", "DESCRIPTION_ABBR");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/appsettings/{LastSyncDateParameter}")
                .SetTable("TELNORO_CONFIG_APPSETTINGS", "DB_ID", "APPKEY_ID", "PRODUCT_CODE")
                .SetColumn("KEY_VALUE");

            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/license/{LastSyncDateParameter}")
               .SetTable("TELNORO_LICENSE", "DB_ID", "PRODUCT_CODE")
               .SetColumn("CUSTOMER_ID", "LICENSE_KEY", "LICENSE_ELEMENT");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/element/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_ELEMENT", "ELEMENTID")
                .SetColumn("ELEMENTNM", "ACCESSTYPE", "ELEMENT_MODULEGROUP", "ELEMENT_MODULE", "ELEMENT_SUBMODULE", "ELEMENT_TYPE", "PARENT_ELEMENTID", "ELEMENT_DESCRIPTION", "MANAGE_TYPE");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/elementaccess/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_ELEMENT_ACCESS", "ELEMENTID", "ACCESSRIGHTID")
                .SetColumn("ACCESSTREE_PARENT", "ACCESSTREE_ORDER", "ACCESSRIGHT_DEFAULT", "ACCESSRIGHT_READONLY");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/elementproduct/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_ELEMENT_PRODUCT", "PRODUCT_CODE", "ELEMENTID");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/rolegrant/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_ROLE_GRANT", "ROLEID", "ELEMENTID", "ACCESSRIGHTID")
                .SetColumn("ACCESSFLAG", "GRANTED", "PROTECTED");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/rolegrantitem/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_ROLE_GRANT_ITEM", "ROLEID", "ELEMENTID", "ACCESSRIGHTID", "ITEM")
                .SetColumn("PROTECTED", "ALERTS");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/roleproduct/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_ROLE_PRODUCT", "ROLEID", "PRODUCT_CODE");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/user/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_USER", "USERID")
                .SetColumn("NAME", "PASSWORD", "LOGINTIMESTAMP", "LOGOUTTIMESTAMP", "EMAIL", "USER_TYPE", "SITE", "PROTECTED", "LAST_PWD_CHANGED", "HOME_PHONE", "BUSINESS_PHONE", "HANDPHONE", "TELEPHONE", "LASTNAME", "FIRSTNAME", "RANK_CODE", "RESET_TAG", "DEACTIVATED", "INITIAL", "MASKED_FLAG");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/usergrant/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_USER_GRANT", "USERID", "ELEMENTID", "ACCESSRIGHTID")
                .SetColumn("ACCESSFLAG", "GRANTED", "PROTECTED");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/usergrantitem/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_USER_GRANT_ITEM", "USERID", "ELEMENTID", "ACCESSRIGHTID", "ITEM")
                .SetColumn("PROTECTED", "ALERTS");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/userproduct/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_USER_PRODUCT", "USERID", "PRODUCT_CODE");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/userrole/{LastSyncDateParameter}")
                .SetTable("TELNORO_SEC_USER_ROLE", "USERID", "ROLEID");

            // TELNORO_SYS_CODE and TELNORO_REG_CHECKLIST below list the same first fourteen
            // columns; SYS_CODE adds nine more after SYSCODE_TYPE_INEXTERNAL.
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/syscode/{LastSyncDateParameter}")
                .SetTable("TELNORO_SYS_CODE", "REC_ID")
                .SetColumn("SYSCODE", "DESCRIPTION", "DESCRIPTION_ABBR", "DESCRIPTION_FULL", "TREE_LEVEL", "SEQ_NO", "PARENT_REC", "FILTER", "DISABLE", "SET_DEFAULT", "ICON_CODE", "SYSCODE_DESC", "DEFAULT_STRUCTURE", "SYSCODE_TYPE_INEXTERNAL", "ADDRESS_ID", "INCL_NC", "INCL_OBS", "INCL_DEF", "OFFICE_USE", "AUINSVET_CHECKLISTTMPL_RECID", "AUINSVET_IS_LOCKED", "SELF_CHECKLISTTMPL_RECID", "SELF_IS_LOCKED");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/sysrpttype/{LastSyncDateParameter}")
                .SetTable("TELNORO_SYS_SF_RPTTYPE", "ITEM_CODE")
                .SetColumn("SENT_STATUS", "DESCRIPTION", "DESCRIPTION_ABBR");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/sysstatus/{LastSyncDateParameter}")
                .SetTable("TELNORO_SYS_SF_STATUS", "STATUS_CODE")
                .SetColumn("DESCRIPTION", "STATUS_GROUP", "GROUP_DESCRIPTION");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regvesseltypegroup/{LastSyncDateParameter}")
                .SetTable("TELNORO_GRPREG_VESSELTYPE", "VESSELTYPE_GROUP_CODE")
                .SetColumn("VESSELTYPE_GROUP_DESCRIPTION");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regvesseltype/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_VESSELTYPE", "VESSELTYPE_CODE", "VESSELTYPE_GROUP_CODE")
                .SetColumn("VESSELTYPE_DESCRIPTION", "FOR_RECRUITMENT");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/reginspector/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_INSPECTOR", "INSPECTOR_ID")
                .SetColumn("LAST_NAME", "FIRST_NAME", "OTHER_NAME", "ADDRESS1", "ADDRESS2", "ADDRESS3", "ADDRESS4", "ADDR_CITY", "ADDR_COUNTRY", "TELEPHONE", "HANDPHONE", "EMAIL", "FAX", "DOB", "SEX", "NATIONALITY", "MARITAL_STATUS", "COMMENTS", "EXTERNAL_INSPECTION", "INTERNAL_INSPECTION");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regport/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_PORT", "PORT_CODE", "COUNTRY_CODE", "AIRPORT_CODE", "AGENT_ADDRESS_ID")
                .SetColumn("PORT_DESCRIPTION", "DESCRIPTION_ABBR", "AGENT_CODE", "CITY_CODE", "LATITUDE", "LONGITUDE", "ZONE_LOC");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regitemseverity/{LastSyncDateParameter}")
               .SetTable("TELNORO_REG_SF_ITEMSEVERITY", "SEVERITY_CODE")
               .SetColumn("SEVERITY_DESCRIPTION", "SEQ_NO");

            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regchecklist/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_CHECKLIST", "REC_ID")
                .SetColumn("SYSCODE", "DESCRIPTION", "DESCRIPTION_ABBR", "DESCRIPTION_FULL", "TREE_LEVEL", "SEQ_NO", "PARENT_REC", "FILTER", "DISABLE", "SET_DEFAULT", "ICON_CODE", "SYSCODE_DESC", "DEFAULT_STRUCTURE", "SYSCODE_TYPE_INEXTERNAL");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regchecklistgroup/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_CHECKLIST_GROUP", "CHECKLISTGROUP_CODE")
                .SetColumn("DESCRIPTION");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regchecklistsection/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_CHECKLIST_SECTION", "CHECKLISTSECTION_CODE")
                .SetColumn("CHECKLISTGROUP_CODE", "DESCRIPTION");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regchecklistitem/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_CHECKLIST_ITEM", "CHECKLISTITEM_RECID")
                .SetColumn("CHECKLISTITEM_CODE", "CHECKLISTSECTION_CODE", "CHECKLISTGROUP_CODE", "DESCRIPTION", "PARENT_RECID", "TREE_LEVEL", "SEQ_NUMBER", "PRIORITY_STATUS", "COMMENTS", "SIRE_REF", "OTHER_REF_1", "OTHER_REF_2", "OTHER_REF_3", "OTHER_REF_4", "CHECKLISTITEM_REF_CODE", "SEVERITY_CODE");
            // The four template tables chain through their column lists: groups carry
            // CHECKLISTTMPL_RECID, sections carry CHECKLISTTMPL_GROUP_RECID, and items carry
            // CHECKLISTTMPL_SECT_RECID and CHECKLISTITEM_RECID, the key of
            // TELNORO_REG_CHECKLIST_ITEM above.
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regchecklisttemplate/{LastSyncDateParameter}")
               .SetTable("TELNORO_REG_CHECKLIST_TMPL", "CHECKLISTTMPL_RECID")
               .SetColumn("DESCRIPTION", "INACTIVE");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regchecklisttemplategroup/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_CHECKLIST_TMPL_GROUP", "CHECKLISTTMPL_GROUP_RECID")
                .SetColumn("CHECKLISTTMPL_RECID", "CHECKLISTGROUP_CODE", "SEQ_NUMBER", "CHECKLISTGROUP_DESC");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regchecklisttemplatesection/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_CHECKLIST_TMPL_SECT", "CHECKLISTTMPL_SECT_RECID")
                .SetColumn("CHECKLISTTMPL_GROUP_RECID", "CHECKLISTSECTION_CODE", "SEQ_NUMBER", "CHECKLISTSECTION_DESC");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/regchecklisttemplateitem/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_CHECKLIST_TMPL_ITEM", "CHECKLISTTMPL_ITEM_RECID")
                .SetColumn("CHECKLISTTMPL_SECT_RECID", "CHECKLISTITEM_RECID", "SEQ_NUMBER", "CHECKLISTITEM_DESC", "CHECKLISTITEM_CODE", "CHECKLISTITEM_REF_CODE", "PRIORITY_STATUS", "SEVERITY_CODE");

            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/claimtype/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_CLAIMS_TYPE", "TYPE_CODE")
                .SetColumn("TYPE_DESCRIPTION");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/defectpriority/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_DEFECTS_PRIORITY", "PRIORITY_CODE")
                .SetColumn("PRIORITY_DESCRIPTION");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/defecttype/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_DEFECTS_TYPE", "TYPE_CODE")
                .SetColumn("TYPE_DESCRIPTION");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/reginspectionoverallcondition/{LastSyncDateParameter}")
                .SetTable("TELNORO_REG_INSP_OVERALL_CONDITION", "INSPCOND_CODE")
                .SetColumn("INSPCOND_DESCRIPTION", "INSPCOND_COMMENTS");

            // The vessel tables are linked by VESSELTRX_ID. It is a column of TELNORO_VESSEL and
            // the first name after the table in the operation, owner and technical commands.
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/vessel/{LastSyncDateParameter}")
                .SetTable("TELNORO_VESSEL", "VESSEL_ID")
                .SetColumn("VESSELTRX_ID", "COMPGRP_ID", "DISTGRP_ID", "DB_ID", "TEMPLATE_ID", "VESSEL_IMONO", "VESSEL_NAME", "VESSEL_TYPE", "VESSEL_CLASS", "VESSEL_SOCIETYCLASS", "VESSEL_FREETEXT", "OTHER_VESSEL_NAME", "ISVESSEL", "REFERENCE");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/vesseloperation/{LastSyncDateParameter}")
                .SetTable("TELNORO_VESSEL_OPERATION", "VESSELTRX_ID", "MANAGE_TYPE", "TECHINCAL_SUPPORT", "TOVER_PORT", "LEFT_PORT", "TECHMGR_ADDRESS_ID", "TECHMGR_CONTACT_MAIN", "TECHMGR_CONTACT_AFTEROFF", "TECHMGR_CONTACT_EMERGENCY", "TECHMGR_CONTACT_OILSPILL", "CHARTERER_ADDRESS_ID", "CHARTERER_CONTACT_MAIN", "CHARTERER_CONTACT_AFTEROFF")
                .SetColumn("VESSELMGMT_GROUP", "MANAGE_COMPANY", "INC_COMPANY", "EXP_COMPANY", "BAL_COMPANY", "POOL_CODE", "VESSEL_PFUNDNO", "EMPLOYER_PFUNDNO", "EMPLOYER_REGNO", "MANNING_SUPPORT", "TOVER_ESTDATE", "TOVER_ACTDATE", "LEFT_DATE", "DEDUCTABLE_ACCOUNTNO", "ACCOUNT_SENDTO", "BUDGET_CHECKING", "ACCUMULATE_TRX", "NUM_SEC", "NUM_MSM", "NUM_ACCOMMODATE", "PNI_CLUB", "AGREE_BY", "AGREE_DATE", "WELFARE1", "WELFARE2", "WELFARE_STARTDATE", "WELFARE_ENDDATE", "UNION_DUE1", "UNION_DUE2", "UNION_DUE3", "UNION_DUE4", "EMAIL", "COMMENTS", "CHARTERER_EARNING_CAPACITY", "LEFT_REASON", "LEFT_TO", "TOVER_REASON", "TOVER_TO", "BACKUPSUPT_CODE", "FLEETMANAGER_CODE", "OPERMANAGER_CODE", "BAREBOAT_CODE", "SEASHIP_REGISTER", "DISTINCTIVE_SIGNAL");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/vesselowner/{LastSyncDateParameter}")
                .SetTable("TELNORO_VESSEL_OWNER", "VESSELTRX_ID", "VESSEL_ID", "OWNER_COMPANY", "PRINCIPLE_COMPANY", "CONTACT_MAIN", "CONTACT_AFTEROFF")
                .SetColumn("VESSEL_CODE", "VESSEL_NAME", "VESSEL_NAME_ABBR", "VESSEL_EX_NAME", "VESSEL_SEQNO", "SIGN_BY", "ALERT_DAY", "REMIND_DAY", "LIC_ALERT_DAY", "YEAR_BOUGHT", "GUARANTEE_EXPIRES");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/vesseltechnical/{LastSyncDateParameter}")
                .SetTable("TELNORO_VESSEL_TECHNICAL", "VESSELTRX_ID", "FLAG_COUNTRY", "PORT_CODE", "CLASS_SOCIETY", "BUILDER_ADDRESS_ID")
                .SetColumn("OFFICIAL_NO", "SATCOM1", "SATCOM2", "SATCOM3", "TELEX", "MOBILE_PHONE", "EMAIL", "CALL_SIGN", "YEAR_BUILD", "BUILD_AT", "HULL_NO", "DWT", "GRT", "NRT", "LENGTH", "BREADTH", "DRAUGHT", "HOLDS_TANKSNO", "HOLDS_TANKS_CAP", "TANKS_COATED", "TANKS_COILED", "HO_BUNKER_CAP", "DO_BUNKER_CAP", "HULL_UWRITER", "MOBILE_PHONE2", "AIR_DRAUGHT", "MOULDED_DEPTH", "HULL_TYPE", "KEEL_LAID", "LAUNCH_DATE", "VESSEL_DELIVERY_DATE", "CLASS_NOTATION", "PREV_CLASS_SOCIETY", "SOCIETY_CHANGED_DATE", "DRYDOCK_DATE", "SECOND_DRYDOCK_DATE", "DRYDOCK_NEXTDUE", "SPECIALSURVEY_DATE", "LAST_SPECIALSURVEY", "SPECIALSURVEY_NEXTDUE", "LAST_CAP_RATING", "ANNUALSURVEY_DATE", "LAST_PORT_BOILERSURVEY", "LAST_STARBOARD_BOILERSURVEY", "CONT_MACHINE_SURVEY", "LENGTH_LBP", "EXTREME_BREADTH", "KEEL_MASTHEAD", "DIST_BOW_BRIDGE", "DIST_BRIDGE_MIDPOINT", "DIST_BOW_MIDPOINT", "DIST_STERN_MIDPOINT", "SHIP_BODY_LENGTH", "SHIP_BOW_MIDPOINT", "SHIP_STERN_MIDPOINT", "BALLAST_BODY_LENGTH", "BALLAST_BOW_MIDPOINT", "BALLAST_STERN_MIDPOINT", "PARALLEL_BODY_LENGTH", "PARALLEL_BOW_MANIFOLD", "PARALLEL_STERN_MIDPOINT", "BULBOUS_BOW", "SUEZ_TONNAGE", "PANAMA_TONNAGE", "SUMMER_FREEBOARD", "SUMMER_DRAFT", "SUMMER_DEADWEIGHT", "SUMMER_DISPLACEMENT", "WINTER_FREEBOARD", "WINTER_DRAFT", "WINTER_DEADWEIGHT", "WINTER_DISPLACEMENT", "TROPICAL_FREEBOARD", "TROPICAL_DRAFT", "TROPICAL_DEADWEIGHT", "TROPICAL_DISPLACEMENT", "LIGHTSHIP_FREEBOARD", "LIGHTSHIP_DRAFT", "LIGHTSHIP_DEADWEIGHT", "LIGHTSHIP_DISPLACEMENT", "BALLAST_FREEBOARD", "BALLAST_DRAFT", "BALLAST_DEADWEIGHT", "BALLAST_DISPLACEMENT", "SEGREGATED_FREEBOARD", "SEGREGATED_DRAFT", "SEGREGATED_DEADWEIGHT", "SEGREGATED_DISPLACEMENT", "TPC_SUMMER_DRAFT", "MULTIPLE_SDWT", "MAX_DEADWEIGHT", "LEFT_DATE", "LEFT_PORT", "TOVER_ACTDATE", "TOVER_ESTDATE", "TOVER_PORT", "AGREE_BY", "AGREE_DATE", "DEFAULT_LOADLINE_CODE", "BOTTOMTYPE_CODE", "SUEZ_NET_TONNAGE", "PANAMA_NET_TONNAGE", "SUMMER_DRAFT_FWA", "BALLAST_DRAUGHT_AFT", "BALLAST_DRAUGHT_FORE", "STEEL_CUTTING", "TON_ASSEMBLY", "PNI_CODE", "PNI_VALID_FROM", "PNI_VALID_TO", "LAST_CAS_RATING", "FLEETTYPE_CODE", "OCEAN_CODE", "LIFE_BOAT", "LIFE_RAFT", "CAP_RATING_HULL", "CAP_RATING_ENGINE", "CAP_RATING_CARGO", "NOX_ME_X", "NOX_AUXENG_X", "REG_DATE", "CLASS_SIGN", "YARD_NEW_NO", "DESIGN_DRAFT", "DRAFT_MAX", "AIRDRAFT_FRM_KEEL", "CARGO_CARRIER_UOM");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/distribution/{LastSyncDateParameter}")
                .SetTable("TELNORO_DISTRIBUTION", "DISTGRP_ID")
                .SetColumn("DISTGRP_NAME", "DISTGRP_SHARED", "CATEGORY_ID", "CONTRACT");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/distributionaccess/{LastSyncDateParameter}")
                .SetTable("TELNORO_DISTRIBUTIONACCESS", "DB_ID", "DISTGRP_ID")
                .SetColumn("ACCESS_MODE");

            // From here on the report tables are scoped by vessel as well: the URI carries
            // VesselIdParameter ahead of the date parameter.
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/reportmain/{VesselIdParameter}/{LastSyncDateParameter}")
                .SetTable("TELNORO_RPT_MAIN", "REC_ID")
                .SetColumn("RPT_NO", "RPT_LINKREC", "ITEM_CODE", "USER_RPTNO", "DESCRIPTION", "STATUS_CODE", "VESSEL_ID", "ORIGINAL", "CONFIDENTIAL", "ETM", "RESPONSIBLE", "INVOLVE_CREW", "INVOLVE_PERSONNEL", "INVOLVE_PASSENGER", "INVOLVE_VSLDAMAGE", "INVOLVE_CARGODAMAGE", "INVOLVE_THIRDPARTY", "INVOLVE_ENVDAMAGE", "INVOLVE_COMMERCIAL", "SENT_BY", "SENT_DATE", "CLOSE_BY", "CLOSE_DATE", "EARNING_CAPACITY", "RPT_EVENTDATE", "RPT_REPLDATE", "OVERDUE_PERIOD", "LAST_CLOSE_DATE", "READY_CLOSE", "REASSESSMENT_PERIOD", "INITIATOR_NAME", "LAST_CLOSE_BY", "NO_OF_NONCONFORMITY", "NO_OF_OBSERVATION", "NONCONFORMITY_OPEN", "OBSERVATION_OPEN", "INVOLVE_EXTENSION", "EXTENSION_DATE", "EXTENSION_REASON", "INVOLVE_INTERNAL", "INVOLVE_EXTERNAL", "SFI_TRANSFER", "NONCONFORMITY_CODE", "COMPANY_CODE", "EXTERNAL_DATE", "COMMERCIAL_LINE", "OWNER_AGENT", "INCHARGE_AGENT", "INVOLVE_PNI", "PNI_CODE", "VOYAGE_NO", "CHARTERER", "SHIP_MASTER", "SUPERINTENDENT", "OPERATION_MANAGER", "ROOTCAUSE_ANALYSIS", "INVOLVE_MASTER", "INV_FIRST_NAME", "INV_LAST_NAME", "INV_CONTACT", "INV_RANK", "INV_NATIONALITY", "INVOLVE_PNI_NUMBER", "COC_AUDIT_INS_TYPE", "COC_TYPE_RPTNO_ID", "COC_START_DATE", "COC_TO_DATE", "COC_ISSUE_DATE", "COC_OVERDUE_DATE", "COC_INSPECTION_PORT", "COC_AUDITOR_INSPECTOR_ID", "COC_SOCIETY_ID", "COC_CLASS_ID_NUMBER", "COC_CLASS_JOB_ID", "PROJECT_CODE", "OA_SEQ_KEY", "OA_STATUS_ID", "OA_APPROVAL_CODE", "OA_REQUESTOR_LEVEL", "AUTHORITY", "NONCONFORMITY_OVERDUE", "OBSERVATION_OVERDUE", "AUDIT_EVENT_LINKREC", "REVIEW_STATUS", "REVIEW_DATE", "REVIEW_BY", "VSL_FOLLOWUP", "OFF_FOLLOWUP");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/reportauditinspect/{VesselIdParameter}/{LastSyncDateParameter}")
                .SetTable("TELNORO_RPT_AUDIT_INSPECT", "REC_ID")
                .SetColumn("RPT_REC", "AUDITINSPECT_CODE", "DESCRIPTION", "PLN_PROPOSED_AUIS_DATETOVSL", "PLN_PROPOSED_AUIS_PORTTOVSL", "PLN_AUIS_REQUEST_TOVSL", "PLN_AUIS_CONFIRM_FROMVSL", "PLN_AUIS_REQUEST_TO_AUTH", "PLN_AUIS_CONFIRM_FROM_AUTH", "PLN_INITIAL_AUIS_DATE", "PLN_INITIAL_AUIS_PORT", "PLN_PRE_AUIS_MEETING", "PLN_SELF_ASS_DATE_FROM", "PLN_SELF_ASS_DATE_TO", "PLN_SELF_ASS_DATE_COMPLETED", "PLN_SELF_ASS_FROM_VSL", "PLN_LIST_RECEIVED_FROM_VSL", "PLN_SUPPLIED_STORES_TO_VSL", "PLN_AUIS_RESCHEDULE_DATE", "PLN_RESCHEDULE_DATE_TO_ALL", "PLN_FINAL_AUIS_DATE", "PLN_FINAL_AUIS_PORT", "INSPECTOR", "PLN_AUDITINSPECT_RESULT", "SASS_INFORM_VSL_AUIS_DATE", "SASS_CHECKLIST_COMPLETED", "SASS_PRE_AUIS_ALL_DEPT", "SASS_DATE_TO_SHORE", "SASS_FEEDBACK_FROM_OFFICE", "AUDITINSPECT_DATE_FROM", "AUDITINSPECT_DATE_TO", "AUDITINSPECT_STATUS", "VALIDITY_DATE_FROM", "VALIDITY_DATE_TO", "RESULT_VALIDDATE", "AUIS_PORT", "AUIS_INSPECTOR", "DETENTION", "PORT_AGENT", "ACTION_CODE", "SECOND_AUDITOR");
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/reportvettingchecklistgroup/{VesselIdParameter}/{LastSyncDateParameter}")
                .SetTable("TELNORO_RPT_VETTING_CHECKLISTGRP", "REC_ID")
                .SetColumn("RPT_REC", "CHECKLISTTMPL_RECID", "SELFASS_CHECKLIST", "VETTING_CHECKLIST");
            // The validate query returns a row for @REC_ID when the local checklist row has a TRX
            // row of category 3201 or 3251 marked TRANSFERRED = -1. It also returns one when the
            // local REC_REVDATE is at or after the incoming @REC_REVDATE. The first update in
            // OnCompletionAsync is what sets TRANSFERRED = -1 on those TRX rows. LIMIT 1 stops at
            // the first hit, since only existence is tested.
            builder.Add<ReplicateCommand>().SetUri($"api/v2.0/get/reportvettingchecklist/{VesselIdParameter}/{LastSyncDateParameter}")
                .SetTable("TELNORO_RPT_VETTING_CHECKLIST", "REC_ID")
                .SetColumn("VETTCHECKLISTGRP_RECID", "REC_REVDBID", "REC_REPLDATE", "REC_DELETED", "REC_CREATOR", "REC_CREDATE", "REC_REVISOR", "REC_REVDATE", "COMPLIANCE", "COMMENTS", "CHECKLISTTMPL_ITEM_RECID", "NOT_APPLICABLE", "NC", "OBS", "DEF", "VETTCHECKLISTLOG_LAST_REC", "NOT_SEEN", "INSPCOND_CODE")
                .SetValidateQuery("SELECT 1 FROM TELNORO_RPT_VETTING_CHECKLIST A " +
                "LEFT JOIN TELNORO_RPT_VETTING_CHECKLIST_TRX B ON A.REC_ID = B.RPT_REC AND A.REC_DELETED = B.REC_DELETED AND B.CATEGORY_ID IN (3201, 3251) " +
                "WHERE (B.TRANSFERRED = -1 OR A.REC_REVDATE >= @REC_REVDATE) AND A.REC_ID = @REC_ID LIMIT 1");

            #endregion
        }

        /// <summary>
        /// Names the VesselId entry of GlobalEnvironment; it appears only in the report-table URIs
        /// of the replicate region.
        /// </summary>
        public static readonly BindParameter VesselIdParameter = new BindParameter("GlobalEnvironment", "VesselId");
        /// <summary>
        /// Names the LastSyncDate entry with the format yyyyMMddHHmmss, which renders fourteen
        /// digits, four-digit year down to seconds, with no separators or spaces.
        /// </summary>
        public static readonly BindParameter LastSyncDateParameter = new BindParameter("GlobalEnvironment", "LastSyncDate", "yyyyMMddHHmmss");

        public override Task OnCompletionAsync(Context context)
        {
            // Marks TRX rows revised since the last sync as transferred and stamps them with the
            // sync date. Rows of categories 3201 and 3251 qualify only if the checklist row their
            // RPT_REC points to is live and has at least one of COMPLIANCE, NOT_APPLICABLE, NC,
            // OBS, DEF or NOT_SEEN set to -1. Otherwise the TRX row keeps its previous TRANSFERRED
            // value.
            context.Allocator.Get<IDbConnection>("Db").ExecuteNonQuery("UPDATE TELNORO_RPT_VETTING_CHECKLIST_TRX SET TRANSFERRED = -1, TRANSFER_DATE = @P1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1\n" +
                "                WHERE REC_DELETED = 0 AND REC_REVDATE > @P2 AND\n" +
                "                (CATEGORY_ID NOT IN (3201, 3251) OR\n" +
                "                (CATEGORY_ID IN (3201, 3251) AND EXISTS(SELECT 1 FROM TELNORO_RPT_VETTING_CHECKLIST WHERE REC_DELETED = 0 AND REC_ID = RPT_REC AND (COMPLIANCE = -1 OR NOT_APPLICABLE = -1 OR NC = -1 OR OBS = -1 OR DEF = -1 OR NOT_SEEN = -1) LIMIT 1)))",
                context.GlobalEnvironment.UserId, context.GlobalEnvironment.SyncDate, context.GlobalEnvironment.LastSyncDate);

            // Same stamping for TELNORO_RPT_TRX, with no category condition: every live row
            // revised after the last sync is marked. It runs before the cascades, so rows
            // soft-deleted below may already carry TRANSFERRED = -1.
            context.Allocator.Get<IDbConnection>("Db").ExecuteNonQuery("UPDATE TELNORO_RPT_TRX SET TRANSFERRED = -1, TRANSFER_DATE = @P1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1 WHERE REC_DELETED = 0 AND REC_REVDATE > @P2",
                context.GlobalEnvironment.UserId, context.GlobalEnvironment.SyncDate, context.GlobalEnvironment.LastSyncDate);

            // From here the cascades soft-delete live children whose parent row is soft-deleted
            // (-1) or missing (the LEFT JOIN gives NULL). Statements run one after another, so a
            // parent soft-deleted by an earlier statement makes its children orphans for a later
            // one in the same call. A child placed before its parent would only be caught on a
            // later completion, once the parent has been purged and shows as missing.
            DeleteRows(context, @"UPDATE TELNORO_RPT_AUDIT_INSPECT SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_AUDIT_INSPECT A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            // For example, a live DONEBY row whose RPT_REC names a report with REC_DELETED = -1,
            // or no report at all, appears in the subquery and is set to REC_DELETED = -1 with the
            // user id and sync date as revisor and dates.
            DeleteRows(context, @"UPDATE TELNORO_RPT_DONEBY_INFO SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_DONEBY_INFO A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_RPT_VETTING_CHECKLISTGRP SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_VETTING_CHECKLISTGRP A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            // Runs after the checklist-group cascade and joins on VETTCHECKLISTGRP_RECID rather
            // than RPT_REC. Checklist rows therefore follow their group, which in turn followed
            // its report.
            DeleteRows(context, @"UPDATE TELNORO_RPT_VETTING_CHECKLIST SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_VETTING_CHECKLIST A
            LEFT JOIN TELNORO_RPT_VETTING_CHECKLISTGRP B ON A.VETTCHECKLISTGRP_RECID = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            // Checklist TRX rows are tied to the report through ROOT_REC, not RPT_REC, so they are
            // cascaded straight from TELNORO_RPT_MAIN and not from the checklist rows handled just
            // above.
            DeleteRows(context, @"UPDATE TELNORO_RPT_VETTING_CHECKLIST_TRX SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_VETTING_CHECKLIST_TRX A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.ROOT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_RPT_EVENTDETAIL SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_EVENTDETAIL A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_RPT_EVENT SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_EVENT A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_RPT_SUGGESTION SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_SUGGESTION A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            // This runs after TELNORO_RPT_SUGGESTION so that remarks of suggestions orphaned in
            // this pass are caught.
            DeleteRows(context, @"UPDATE TELNORO_RPT_SUGGESTION_REMARK SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_SUGGESTION_REMARK A
            LEFT JOIN TELNORO_RPT_SUGGESTION B ON A.SUGGEST_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            // Text rows share DEFECT_ITEM_ID with their defect, so the subquery returns item ids
            // and the outer WHERE matches on that same column.
            DeleteRows(context, @"UPDATE TELNORO_DEFECTS_TEXT SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE DEFECT_ITEM_ID IN
            (SELECT A.DEFECT_ITEM_ID FROM TELNORO_DEFECTS_TEXT A
            LEFT JOIN TELNORO_DEFECTS B ON A.DEFECT_ITEM_ID = B.DEFECT_ITEM_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.DEFECT_ITEM_ID IS NULL))");

            // Trail rows are found through DEFECT_ITEM_ID but updated by their own AUDIT_TRAIL_ID,
            // so only the trail rows the subquery lists are stamped.
            DeleteRows(context, @"UPDATE TELNORO_DEFECTS_AUDITTRAIL SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE AUDIT_TRAIL_ID IN
            (SELECT A.AUDIT_TRAIL_ID FROM TELNORO_DEFECTS_AUDITTRAIL A
            LEFT JOIN TELNORO_DEFECTS B ON A.DEFECT_ITEM_ID = B.DEFECT_ITEM_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.DEFECT_ITEM_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_CLAIMS_TEXT SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE CLAIM_ITEM_ID IN
            (SELECT A.CLAIM_ITEM_ID FROM TELNORO_CLAIMS_TEXT A
            LEFT JOIN TELNORO_CLAIMS B ON A.CLAIM_ITEM_ID = B.CLAIM_ITEM_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.CLAIM_ITEM_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_CLAIMS_AUDITTRAIL SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE AUDIT_TRAIL_ID IN
            (SELECT A.AUDIT_TRAIL_ID FROM TELNORO_CLAIMS_AUDITTRAIL A
            LEFT JOIN TELNORO_CLAIMS B ON A.CLAIM_ITEM_ID = B.CLAIM_ITEM_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.CLAIM_ITEM_ID IS NULL))");

            // TELNORO_RPT_TRX serves several parents, chosen by CATEGORY_ID. The
            // 3120/3140/3160/3180 rows belong to a report, 1585 to a defect, 1580 to a claim, and
            // 3051 to a finding. A category not listed here is never cascaded. CATEGORY_ID is
            // compared as text in this table.
            DeleteRows(context, @"UPDATE TELNORO_RPT_TRX SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_TRX A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL) AND A.CATEGORY_ID IN ('3120', '3140', '3160', '3180')

            UNION ALL
            SELECT A.REC_ID FROM TELNORO_RPT_TRX A
            LEFT JOIN TELNORO_DEFECTS B ON A.RPT_REC = B.DEFECT_ITEM_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.DEFECT_ITEM_ID IS NULL) AND A.CATEGORY_ID = '1585'

            UNION ALL
            SELECT A.REC_ID FROM TELNORO_RPT_TRX A
            LEFT JOIN TELNORO_CLAIMS B ON A.RPT_REC = B.CLAIM_ITEM_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.CLAIM_ITEM_ID IS NULL) AND A.CATEGORY_ID = '1580'

            UNION ALL
            SELECT A.REC_ID FROM TELNORO_RPT_TRX A
            LEFT JOIN TELNORO_FINDING B ON A.RPT_REC = B.FINDING_ITEM_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.FINDING_ITEM_ID IS NULL) AND A.CATEGORY_ID = '3051')");

            // CARNC, observation and deficiency rows are cascaded before TELNORO_RPT_VSLACTION,
            // which may point at any of them, and observations before their remarks.
            DeleteRows(context, @"UPDATE TELNORO_RPT_CARNC SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_CARNC A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_RPT_OBSERVATION SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_OBSERVATION A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_RPT_OBSERVATION_REMARK SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_OBSERVATION_REMARK A
            LEFT JOIN TELNORO_RPT_OBSERVATION B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_RPT_DEFICIENCY SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_DEFICIENCY A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            // Only causes with CAUSE_TYPE 446 are cascaded from the report. A cause of any other
            // type stays live when its report is gone, and so do its items, because
            // TELNORO_RPT_CAUSEITEM is cascaded only from causes.
            DeleteRows(context, @"UPDATE TELNORO_RPT_CAUSE SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_CAUSE A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL) AND A.CAUSE_TYPE = 446)");

            DeleteRows(context, @"UPDATE TELNORO_RPT_CAUSEITEM SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_CAUSEITEM A
            LEFT JOIN TELNORO_RPT_CAUSE B ON A.CAUSE_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            DeleteRows(context, @"UPDATE TELNORO_RPT_MAINACTION SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_MAINACTION A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL))");

            // Vessel actions pick their parent by flags: INVOLVE_CAR 1 with INVOLVE_OBSERVATION 0
            // means a CARNC row, 0/1 an observation, and 0/0 a report or a deficiency with that
            // id. In the last branch the CASE acts as COALESCE(B.REC_ID, C.REC_ID), so the row
            // counts as orphaned when both joins miss or either matched parent is soft-deleted.
            // Any other flag pair matches no branch and is never cascaded.
            DeleteRows(context, @"UPDATE TELNORO_RPT_VSLACTION SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1
            WHERE REC_ID IN
            (SELECT A.REC_ID FROM TELNORO_RPT_VSLACTION A
            LEFT JOIN TELNORO_RPT_CARNC B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL) AND INVOLVE_CAR = 1 AND INVOLVE_OBSERVATION = 0

            UNION ALL
            SELECT A.REC_ID FROM TELNORO_RPT_VSLACTION A
            LEFT JOIN TELNORO_RPT_OBSERVATION B ON A.RPT_REC = B.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B.REC_ID IS NULL) AND INVOLVE_CAR = 0 AND INVOLVE_OBSERVATION = 1
            
            UNION ALL
            SELECT A.REC_ID FROM TELNORO_RPT_VSLACTION A
            LEFT JOIN TELNORO_RPT_MAIN B ON A.RPT_REC = B.REC_ID
            LEFT JOIN TELNORO_RPT_DEFICIENCY C ON A.RPT_REC = C.REC_ID
            WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR C.REC_DELETED = -1 OR (CASE WHEN B.REC_ID IS NOT NULL THEN B.REC_ID ELSE C.REC_ID END) IS NULL) AND INVOLVE_CAR = 0 AND INVOLVE_OBSERVATION = 0)");

            // Document links are removed after the row cascades, so items soft-deleted earlier in
            // this call already count as orphaned owners. Each call pairs an owning table and key
            // with its ITEMDOC categories; a category passed in no call keeps its links.
            DeleteDocument(context, "TELNORO_RPT_MAIN", "REC_ID", "3100");
            DeleteDocument(context, "TELNORO_RPT_VETTING_CHECKLIST", "REC_ID", "3201", "3251");
            DeleteDocument(context, "TELNORO_RPT_CARNC", "REC_ID", "3202", "3252");
            DeleteDocument(context, "TELNORO_RPT_OBSERVATION", "REC_ID", "3203", "3253");
            DeleteDocument(context, "TELNORO_RPT_DEFICIENCY", "REC_ID", "3204", "3254");
            DeleteDocument(context, "TELNORO_DEFECTS", "DEFECT_ITEM_ID", "1585");
            DeleteDocument(context, "TELNORO_CLAIMS", "CLAIM_ITEM_ID", "1580");
            DeleteDocument(context, "TELNORO_FINDING", "FINDING_ITEM_ID", "3051");

            // Runs last because it physically deletes REC_DELETED = -1 rows, including those just
            // soft-deleted above. Any step that needs to see those rows must come before it. Later
            // cascades still find their children, because a missing parent is treated the same as
            // a soft-deleted one.
            ClearAllTableDeletedRows(context);

            return base.OnCompletionAsync(context);
        }

        public static void DeleteRows(Context context, string cmd)
        {
            context.Allocator.Get<IDbConnection>("Db").ExecuteNonQuery(cmd,
                context.GlobalEnvironment.UserId, context.GlobalEnvironment.SyncDate);
        }

        /// <summary>
        /// Hard-deletes soft-deleted rows from each table listed in SQLITE_MASTER. The try wraps
        /// the whole loop, so the first statement that throws, for example on a table with no
        /// REC_DELETED column, ends the loop. The tables after it keep their -1 rows, only the
        /// message goes to the console, and no exception reaches the caller.
        /// </summary>
        public static void ClearAllTableDeletedRows(Context context)
        {
            try
            {
                var conn = context.Allocator.Get<IDbConnection>("Db");

                // ToList reads the whole table list before the first DELETE runs on the same
                // connection. Table names come from the catalog and are placed into the statement
                // unquoted.
                foreach (var t in conn.ExecuteQuery("SELECT name FROM SQLITE_MASTER WHERE TYPE = @P0", "table").ToList())
                    conn.ExecuteNonQuery($"DELETE FROM {t["name"]} WHERE REC_DELETED = -1");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Soft-delete the live document links (TELNORO_ITEMDOC) in the given categories whose
        /// owning row in `table` is soft-deleted or missing. For each one, the cached folder on
        /// disk and the TELNORO_DOCUMENT row are removed as well. `table` and `pk` are joined by
        /// name, and cat_ids are written into the SQL as they are, so each must be a bare numeric
        /// literal. Passing no ids produces "IN ()".
        /// </summary>
        public static void DeleteDocument(Context context, string table, string pk, params string[] cat_ids)
        {
            // User id and sync date are read once and reused for every update in the loop, so all
            // rows soft-deleted by one call share the same stamps.
            var conn = context.Allocator.Get<IDbConnection>("Db");
            string userId = context.GlobalEnvironment.UserId;
            DateTime synDate = context.GlobalEnvironment.SyncDate;

            string documentCache = context.GlobalEnvironment.DocumentCache;
            // For example, the arguments "TELNORO_DEFECTS", "DEFECT_ITEM_ID", "1585" produce a
            // join on B.DEFECT_ITEM_ID and CATEGORY_ID IN (1585). ToList reads all matching links
            // before the loop's updates change TELNORO_ITEMDOC rows on the same connection.
            var docs = conn.ExecuteQuery(@"SELECT A.* FROM TELNORO_ITEMDOC A
                LEFT JOIN " + table + " B ON A.ITEM_ID = B." + pk + @"
                WHERE A.REC_DELETED = 0 AND (B.REC_DELETED = -1 OR B." + pk + " IS NULL) AND A.CATEGORY_ID IN (" + string.Join(", ", cat_ids) + ")")
                .ToList();
            foreach (var t in docs)
            {
                // A document may have no live TELNORO_DOCUMENT row. FirstOrDefault then yields
                // null, the blank check skips the file step, and the link and document rows are
                // still soft-deleted.
                string xpath = (string)conn.ExecuteQuery("SELECT XPATH FROM TELNORO_DOCUMENT WHERE REC_DELETED = 0 AND DOC_ID = @P0 LIMIT 1", t["DOC_ID"]).FirstOrDefault()?["XPATH"];
                if (!xpath.IsNullOrWhiteSpace())
                {
                    // Splitting on both separators and dropping empty parts handles either slash
                    // style and a leading separator. For "a/b/c.pdf" the parts are a, b and c.pdf;
                    // recombined and trimmed to its directory this gives a/b with the platform
                    // separator, and documentCache/a/b is the folder removed.
                    var paths = xpath.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    // A single-part path such as "c.pdf" has no directory part:
                    // Path.GetDirectoryName would return an empty string and Path.Combine would
                    // yield documentCache itself. This check keeps the whole cache folder from
                    // being deleted.
                    if (paths.Length > 1)
                    {
                        // Because the parts no longer start with a separator, the combined path is
                        // relative, and Path.Combine keeps documentCache in front of it instead of
                        // returning a rooted path on its own.
                        string directory = Path.Combine(documentCache, Path.GetDirectoryName(Path.Combine(paths)));
                        // A recursive Directory.Delete removes the folder with every file and
                        // subfolder in it, not just this document's file. The Exists check skips
                        // folders already gone, such as one removed for an earlier link in this
                        // loop.
                        if (Directory.Exists(directory))
                            Directory.Delete(directory, true);
                    }
                }

                // The link row is keyed by both ITEM_ID and DOC_ID, so other items linking the
                // same DOC_ID keep their link. The TELNORO_DOCUMENT row below is soft-deleted
                // regardless.
                conn.ExecuteNonQuery("UPDATE TELNORO_ITEMDOC SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1 WHERE ITEM_ID = @P2 AND DOC_ID = @P3",
                    userId, synDate, t["ITEM_ID"], t["DOC_ID"]);
                // Filtered on REC_DELETED = 0. When two orphaned links share a DOC_ID, the second
                // iteration finds no live TELNORO_DOCUMENT row: its XPATH lookup returns null, the
                // folder step is skipped and this update matches nothing.
                conn.ExecuteNonQuery("UPDATE TELNORO_DOCUMENT SET REC_DELETED = -1, REC_REVISOR = @P0, REC_REVDATE = @P1, REC_REPLDATE = @P1 WHERE REC_DELETED = 0 AND DOC_ID = @P2",
                    userId, synDate, t["DOC_ID"]);
            }
        }
    }
}
