// Replacement of the office service (stubs/InspectionServer): the sync definition of 008
// Synchronization/Version/V2_0.cs read once into data. Uploads: each path the client posts its rows
// to, with the table and key given there ("#region sync"). Downloads: each name of
// api/v2.0/get/<name>/..., with its table, key and column list ("#region replicate"); the report
// names are pulled per vessel, and VesselFilter says which rows belong to the vessel.
namespace InspectionServer
{
    public sealed class Upload
    {
        public string Path { get; }
        public string Table { get; }
        public string[] Keys { get; }

        public Upload(string path, string table, params string[] keys)
        {
            Path = path;
            Table = table;
            Keys = keys;
        }
    }

    public sealed class Download
    {
        public string Name { get; }
        public string Table { get; }
        public string[] Keys { get; }
        public string[] Columns { get; }
        /// <summary>
        /// The condition that picks the rows of the vessel @VESSEL_ID; null for a name that is not
        /// pulled per vessel.
        /// </summary>
        public string VesselFilter { get; init; }

        public Download(string name, string table, string[] keys, params string[] columns)
        {
            Name = name;
            Table = table;
            Keys = keys;
            Columns = columns;
        }
    }

    public static class SyncMap
    {
        public static readonly Upload[] Uploads =
        {
            new Upload("api/configuration/dbinfo", "TELNORO_DBS_DATABASEINFO", "REC_ID"),
            new Upload("api/configuration/appsettings", "TELNORO_CONFIG_APPSETTINGS", "DB_ID", "APPKEY_ID", "PRODUCT_CODE"),
            new Upload("api/report/main", "TELNORO_RPT_MAIN", "REC_ID"),
            new Upload("api/report/audit/inspect", "TELNORO_RPT_AUDIT_INSPECT", "REC_ID"),
            new Upload("api/report/doneby", "TELNORO_RPT_DONEBY_INFO", "REC_ID"),
            new Upload("api/report/checklist/group", "TELNORO_RPT_VETTING_CHECKLISTGRP", "REC_ID"),
            new Upload("api/report/checklist", "TELNORO_RPT_VETTING_CHECKLIST", "REC_ID"),
            new Upload("api/report/checklist/carnc", "TELNORO_RPT_CARNC", "REC_ID"),
            new Upload("api/report/checklist/observation", "TELNORO_RPT_OBSERVATION", "REC_ID"),
            new Upload("api/report/checklist/observation/remark", "TELNORO_RPT_OBSERVATION_REMARK", "REC_ID"),
            new Upload("api/report/checklist/deficiency", "TELNORO_RPT_DEFICIENCY", "REC_ID"),
            new Upload("api/report/event", "TELNORO_RPT_EVENTDETAIL", "REC_ID"),
            new Upload("api/report/event/carnc", "TELNORO_RPT_CARNC", "REC_ID"),
            new Upload("api/report/event/suggestion", "TELNORO_RPT_SUGGESTION", "REC_ID"),
            new Upload("api/report/event/suggestion/remark", "TELNORO_RPT_SUGGESTION_REMARK", "REC_ID"),
            new Upload("api/report/event/code", "TELNORO_RPT_EVENT", "REC_ID"),
            new Upload("api/report/cause", "TELNORO_RPT_CAUSE", "REC_ID"),
            new Upload("api/report/cause/item", "TELNORO_RPT_CAUSEITEM", "REC_ID"),
            new Upload("api/report/action", "TELNORO_RPT_MAINACTION", "REC_ID"),
            new Upload("api/report/action/vessel", "TELNORO_RPT_VSLACTION", "REC_ID"),
            new Upload("api/report/update/main", "TELNORO_RPT_MAIN", "REC_ID"),
            new Upload("api/claim", "TELNORO_CLAIMS", "CLAIM_ITEM_ID"),
            new Upload("api/claim/text", "TELNORO_CLAIMS_TEXT", "CLAIM_ITEM_ID"),
            new Upload("api/claim/trail", "TELNORO_CLAIMS_AUDITTRAIL", "CLAIM_ITEM_ID"),
            new Upload("api/defect", "TELNORO_DEFECTS", "DEFECT_ITEM_ID"),
            new Upload("api/defect/text", "TELNORO_DEFECTS_TEXT", "DEFECT_ITEM_ID"),
            new Upload("api/defect/trail", "TELNORO_DEFECTS_AUDITTRAIL", "AUDIT_TRAIL_ID"),
            new Upload("api/finding", "TELNORO_FINDING", "FINDING_ITEM_ID"),
        };

        public static readonly Download[] Downloads =
        {
            new Download("configsystem", "TELNORO_CONFIG_SYSTEM", new[] { "SEQ_KEY", "PARAMETER_CODE" },
                "MODULE_CODE", "PRIMARY_VALUE", "SECONDARY_VALUE", "DESCRIPTION", "DESCRIPTION_ABBR"),
            new Download("appsettings", "TELNORO_CONFIG_APPSETTINGS", new[] { "DB_ID", "APPKEY_ID", "PRODUCT_CODE" },
                "KEY_VALUE"),
            new Download("license", "TELNORO_LICENSE", new[] { "DB_ID", "PRODUCT_CODE" },
                "CUSTOMER_ID", "LICENSE_KEY", "LICENSE_ELEMENT"),
            new Download("element", "TELNORO_SEC_ELEMENT", new[] { "ELEMENTID" },
                "ELEMENTNM", "ACCESSTYPE", "ELEMENT_MODULEGROUP", "ELEMENT_MODULE", "ELEMENT_SUBMODULE",
                "ELEMENT_TYPE", "PARENT_ELEMENTID", "ELEMENT_DESCRIPTION", "MANAGE_TYPE"),
            new Download("elementaccess", "TELNORO_SEC_ELEMENT_ACCESS", new[] { "ELEMENTID", "ACCESSRIGHTID" },
                "ACCESSTREE_PARENT", "ACCESSTREE_ORDER", "ACCESSRIGHT_DEFAULT", "ACCESSRIGHT_READONLY"),
            new Download("elementproduct", "TELNORO_SEC_ELEMENT_PRODUCT", new[] { "PRODUCT_CODE", "ELEMENTID" }),
            new Download("rolegrant", "TELNORO_SEC_ROLE_GRANT", new[] { "ROLEID", "ELEMENTID", "ACCESSRIGHTID" },
                "ACCESSFLAG", "GRANTED", "PROTECTED"),
            new Download("rolegrantitem", "TELNORO_SEC_ROLE_GRANT_ITEM", new[] { "ROLEID", "ELEMENTID", "ACCESSRIGHTID", "ITEM" },
                "PROTECTED", "ALERTS"),
            new Download("roleproduct", "TELNORO_SEC_ROLE_PRODUCT", new[] { "ROLEID", "PRODUCT_CODE" }),
            new Download("user", "TELNORO_SEC_USER", new[] { "USERID" },
                "NAME", "PASSWORD", "LOGINTIMESTAMP", "LOGOUTTIMESTAMP", "EMAIL", "USER_TYPE", "SITE", "PROTECTED",
                "LAST_PWD_CHANGED", "HOME_PHONE", "BUSINESS_PHONE", "HANDPHONE", "TELEPHONE", "LASTNAME",
                "FIRSTNAME", "RANK_CODE", "RESET_TAG", "DEACTIVATED", "INITIAL", "MASKED_FLAG"),
            new Download("usergrant", "TELNORO_SEC_USER_GRANT", new[] { "USERID", "ELEMENTID", "ACCESSRIGHTID" },
                "ACCESSFLAG", "GRANTED", "PROTECTED"),
            new Download("usergrantitem", "TELNORO_SEC_USER_GRANT_ITEM", new[] { "USERID", "ELEMENTID", "ACCESSRIGHTID", "ITEM" },
                "PROTECTED", "ALERTS"),
            new Download("userproduct", "TELNORO_SEC_USER_PRODUCT", new[] { "USERID", "PRODUCT_CODE" }),
            new Download("userrole", "TELNORO_SEC_USER_ROLE", new[] { "USERID", "ROLEID" }),
            new Download("syscode", "TELNORO_SYS_CODE", new[] { "REC_ID" },
                "SYSCODE", "DESCRIPTION", "DESCRIPTION_ABBR", "DESCRIPTION_FULL", "TREE_LEVEL", "SEQ_NO",
                "PARENT_REC", "FILTER", "DISABLE", "SET_DEFAULT", "ICON_CODE", "SYSCODE_DESC", "DEFAULT_STRUCTURE",
                "SYSCODE_TYPE_INEXTERNAL", "ADDRESS_ID", "INCL_NC", "INCL_OBS", "INCL_DEF", "OFFICE_USE",
                "AUINSVET_CHECKLISTTMPL_RECID", "AUINSVET_IS_LOCKED", "SELF_CHECKLISTTMPL_RECID", "SELF_IS_LOCKED"),
            new Download("sysrpttype", "TELNORO_SYS_SF_RPTTYPE", new[] { "ITEM_CODE" },
                "SENT_STATUS", "DESCRIPTION", "DESCRIPTION_ABBR"),
            new Download("sysstatus", "TELNORO_SYS_SF_STATUS", new[] { "STATUS_CODE" },
                "DESCRIPTION", "STATUS_GROUP", "GROUP_DESCRIPTION"),
            new Download("regvesseltypegroup", "TELNORO_GRPREG_VESSELTYPE", new[] { "VESSELTYPE_GROUP_CODE" },
                "VESSELTYPE_GROUP_DESCRIPTION"),
            new Download("regvesseltype", "TELNORO_REG_VESSELTYPE", new[] { "VESSELTYPE_CODE", "VESSELTYPE_GROUP_CODE" },
                "VESSELTYPE_DESCRIPTION", "FOR_RECRUITMENT"),
            new Download("reginspector", "TELNORO_REG_INSPECTOR", new[] { "INSPECTOR_ID" },
                "LAST_NAME", "FIRST_NAME", "OTHER_NAME", "ADDRESS1", "ADDRESS2", "ADDRESS3", "ADDRESS4",
                "ADDR_CITY", "ADDR_COUNTRY", "TELEPHONE", "HANDPHONE", "EMAIL", "FAX", "DOB", "SEX", "NATIONALITY",
                "MARITAL_STATUS", "COMMENTS", "EXTERNAL_INSPECTION", "INTERNAL_INSPECTION"),
            new Download("regport", "TELNORO_REG_PORT", new[] { "PORT_CODE", "COUNTRY_CODE", "AIRPORT_CODE", "AGENT_ADDRESS_ID" },
                "PORT_DESCRIPTION", "DESCRIPTION_ABBR", "AGENT_CODE", "CITY_CODE", "LATITUDE", "LONGITUDE",
                "ZONE_LOC"),
            new Download("regitemseverity", "TELNORO_REG_SF_ITEMSEVERITY", new[] { "SEVERITY_CODE" },
                "SEVERITY_DESCRIPTION", "SEQ_NO"),
            new Download("regchecklist", "TELNORO_REG_CHECKLIST", new[] { "REC_ID" },
                "SYSCODE", "DESCRIPTION", "DESCRIPTION_ABBR", "DESCRIPTION_FULL", "TREE_LEVEL", "SEQ_NO",
                "PARENT_REC", "FILTER", "DISABLE", "SET_DEFAULT", "ICON_CODE", "SYSCODE_DESC", "DEFAULT_STRUCTURE",
                "SYSCODE_TYPE_INEXTERNAL"),
            new Download("regchecklistgroup", "TELNORO_REG_CHECKLIST_GROUP", new[] { "CHECKLISTGROUP_CODE" },
                "DESCRIPTION"),
            new Download("regchecklistsection", "TELNORO_REG_CHECKLIST_SECTION", new[] { "CHECKLISTSECTION_CODE" },
                "CHECKLISTGROUP_CODE", "DESCRIPTION"),
            new Download("regchecklistitem", "TELNORO_REG_CHECKLIST_ITEM", new[] { "CHECKLISTITEM_RECID" },
                "CHECKLISTITEM_CODE", "CHECKLISTSECTION_CODE", "CHECKLISTGROUP_CODE", "DESCRIPTION", "PARENT_RECID",
                "TREE_LEVEL", "SEQ_NUMBER", "PRIORITY_STATUS", "COMMENTS", "SIRE_REF", "OTHER_REF_1", "OTHER_REF_2",
                "OTHER_REF_3", "OTHER_REF_4", "CHECKLISTITEM_REF_CODE", "SEVERITY_CODE"),
            new Download("regchecklisttemplate", "TELNORO_REG_CHECKLIST_TMPL", new[] { "CHECKLISTTMPL_RECID" },
                "DESCRIPTION", "INACTIVE"),
            new Download("regchecklisttemplategroup", "TELNORO_REG_CHECKLIST_TMPL_GROUP", new[] { "CHECKLISTTMPL_GROUP_RECID" },
                "CHECKLISTTMPL_RECID", "CHECKLISTGROUP_CODE", "SEQ_NUMBER", "CHECKLISTGROUP_DESC"),
            new Download("regchecklisttemplatesection", "TELNORO_REG_CHECKLIST_TMPL_SECT", new[] { "CHECKLISTTMPL_SECT_RECID" },
                "CHECKLISTTMPL_GROUP_RECID", "CHECKLISTSECTION_CODE", "SEQ_NUMBER", "CHECKLISTSECTION_DESC"),
            new Download("regchecklisttemplateitem", "TELNORO_REG_CHECKLIST_TMPL_ITEM", new[] { "CHECKLISTTMPL_ITEM_RECID" },
                "CHECKLISTTMPL_SECT_RECID", "CHECKLISTITEM_RECID", "SEQ_NUMBER", "CHECKLISTITEM_DESC",
                "CHECKLISTITEM_CODE", "CHECKLISTITEM_REF_CODE", "PRIORITY_STATUS", "SEVERITY_CODE"),
            new Download("claimtype", "TELNORO_REG_CLAIMS_TYPE", new[] { "TYPE_CODE" },
                "TYPE_DESCRIPTION"),
            new Download("defectpriority", "TELNORO_REG_DEFECTS_PRIORITY", new[] { "PRIORITY_CODE" },
                "PRIORITY_DESCRIPTION"),
            new Download("defecttype", "TELNORO_REG_DEFECTS_TYPE", new[] { "TYPE_CODE" },
                "TYPE_DESCRIPTION"),
            new Download("reginspectionoverallcondition", "TELNORO_REG_INSP_OVERALL_CONDITION", new[] { "INSPCOND_CODE" },
                "INSPCOND_DESCRIPTION", "INSPCOND_COMMENTS"),
            new Download("vessel", "TELNORO_VESSEL", new[] { "VESSEL_ID" },
                "VESSELTRX_ID", "COMPGRP_ID", "DISTGRP_ID", "DB_ID", "TEMPLATE_ID", "VESSEL_IMONO", "VESSEL_NAME",
                "VESSEL_TYPE", "VESSEL_CLASS", "VESSEL_SOCIETYCLASS", "VESSEL_FREETEXT", "OTHER_VESSEL_NAME",
                "ISVESSEL", "REFERENCE"),
            new Download("vesseloperation", "TELNORO_VESSEL_OPERATION", new[] { "VESSELTRX_ID", "MANAGE_TYPE", "TECHINCAL_SUPPORT", "TOVER_PORT", "LEFT_PORT", "TECHMGR_ADDRESS_ID", "TECHMGR_CONTACT_MAIN", "TECHMGR_CONTACT_AFTEROFF", "TECHMGR_CONTACT_EMERGENCY", "TECHMGR_CONTACT_OILSPILL", "CHARTERER_ADDRESS_ID", "CHARTERER_CONTACT_MAIN", "CHARTERER_CONTACT_AFTEROFF" },
                "VESSELMGMT_GROUP", "MANAGE_COMPANY", "INC_COMPANY", "EXP_COMPANY", "BAL_COMPANY", "POOL_CODE",
                "VESSEL_PFUNDNO", "EMPLOYER_PFUNDNO", "EMPLOYER_REGNO", "MANNING_SUPPORT", "TOVER_ESTDATE",
                "TOVER_ACTDATE", "LEFT_DATE", "DEDUCTABLE_ACCOUNTNO", "ACCOUNT_SENDTO", "BUDGET_CHECKING",
                "ACCUMULATE_TRX", "NUM_SEC", "NUM_MSM", "NUM_ACCOMMODATE", "PNI_CLUB", "AGREE_BY", "AGREE_DATE",
                "WELFARE1", "WELFARE2", "WELFARE_STARTDATE", "WELFARE_ENDDATE", "UNION_DUE1", "UNION_DUE2",
                "UNION_DUE3", "UNION_DUE4", "EMAIL", "COMMENTS", "CHARTERER_EARNING_CAPACITY", "LEFT_REASON",
                "LEFT_TO", "TOVER_REASON", "TOVER_TO", "BACKUPSUPT_CODE", "FLEETMANAGER_CODE", "OPERMANAGER_CODE",
                "BAREBOAT_CODE", "SEASHIP_REGISTER", "DISTINCTIVE_SIGNAL"),
            new Download("vesselowner", "TELNORO_VESSEL_OWNER", new[] { "VESSELTRX_ID", "VESSEL_ID", "OWNER_COMPANY", "PRINCIPLE_COMPANY", "CONTACT_MAIN", "CONTACT_AFTEROFF" },
                "VESSEL_CODE", "VESSEL_NAME", "VESSEL_NAME_ABBR", "VESSEL_EX_NAME", "VESSEL_SEQNO", "SIGN_BY",
                "ALERT_DAY", "REMIND_DAY", "LIC_ALERT_DAY", "YEAR_BOUGHT", "GUARANTEE_EXPIRES"),
            new Download("vesseltechnical", "TELNORO_VESSEL_TECHNICAL", new[] { "VESSELTRX_ID", "FLAG_COUNTRY", "PORT_CODE", "CLASS_SOCIETY", "BUILDER_ADDRESS_ID" },
                "OFFICIAL_NO", "SATCOM1", "SATCOM2", "SATCOM3", "TELEX", "MOBILE_PHONE", "EMAIL", "CALL_SIGN",
                "YEAR_BUILD", "BUILD_AT", "HULL_NO", "DWT", "GRT", "NRT", "LENGTH", "BREADTH", "DRAUGHT",
                "HOLDS_TANKSNO", "HOLDS_TANKS_CAP", "TANKS_COATED", "TANKS_COILED", "HO_BUNKER_CAP",
                "DO_BUNKER_CAP", "HULL_UWRITER", "MOBILE_PHONE2", "AIR_DRAUGHT", "MOULDED_DEPTH", "HULL_TYPE",
                "KEEL_LAID", "LAUNCH_DATE", "VESSEL_DELIVERY_DATE", "CLASS_NOTATION", "PREV_CLASS_SOCIETY",
                "SOCIETY_CHANGED_DATE", "DRYDOCK_DATE", "SECOND_DRYDOCK_DATE", "DRYDOCK_NEXTDUE",
                "SPECIALSURVEY_DATE", "LAST_SPECIALSURVEY", "SPECIALSURVEY_NEXTDUE", "LAST_CAP_RATING",
                "ANNUALSURVEY_DATE", "LAST_PORT_BOILERSURVEY", "LAST_STARBOARD_BOILERSURVEY", "CONT_MACHINE_SURVEY",
                "LENGTH_LBP", "EXTREME_BREADTH", "KEEL_MASTHEAD", "DIST_BOW_BRIDGE", "DIST_BRIDGE_MIDPOINT",
                "DIST_BOW_MIDPOINT", "DIST_STERN_MIDPOINT", "SHIP_BODY_LENGTH", "SHIP_BOW_MIDPOINT",
                "SHIP_STERN_MIDPOINT", "BALLAST_BODY_LENGTH", "BALLAST_BOW_MIDPOINT", "BALLAST_STERN_MIDPOINT",
                "PARALLEL_BODY_LENGTH", "PARALLEL_BOW_MANIFOLD", "PARALLEL_STERN_MIDPOINT", "BULBOUS_BOW",
                "SUEZ_TONNAGE", "PANAMA_TONNAGE", "SUMMER_FREEBOARD", "SUMMER_DRAFT", "SUMMER_DEADWEIGHT",
                "SUMMER_DISPLACEMENT", "WINTER_FREEBOARD", "WINTER_DRAFT", "WINTER_DEADWEIGHT",
                "WINTER_DISPLACEMENT", "TROPICAL_FREEBOARD", "TROPICAL_DRAFT", "TROPICAL_DEADWEIGHT",
                "TROPICAL_DISPLACEMENT", "LIGHTSHIP_FREEBOARD", "LIGHTSHIP_DRAFT", "LIGHTSHIP_DEADWEIGHT",
                "LIGHTSHIP_DISPLACEMENT", "BALLAST_FREEBOARD", "BALLAST_DRAFT", "BALLAST_DEADWEIGHT",
                "BALLAST_DISPLACEMENT", "SEGREGATED_FREEBOARD", "SEGREGATED_DRAFT", "SEGREGATED_DEADWEIGHT",
                "SEGREGATED_DISPLACEMENT", "TPC_SUMMER_DRAFT", "MULTIPLE_SDWT", "MAX_DEADWEIGHT", "LEFT_DATE",
                "LEFT_PORT", "TOVER_ACTDATE", "TOVER_ESTDATE", "TOVER_PORT", "AGREE_BY", "AGREE_DATE",
                "DEFAULT_LOADLINE_CODE", "BOTTOMTYPE_CODE", "SUEZ_NET_TONNAGE", "PANAMA_NET_TONNAGE",
                "SUMMER_DRAFT_FWA", "BALLAST_DRAUGHT_AFT", "BALLAST_DRAUGHT_FORE", "STEEL_CUTTING", "TON_ASSEMBLY",
                "PNI_CODE", "PNI_VALID_FROM", "PNI_VALID_TO", "LAST_CAS_RATING", "FLEETTYPE_CODE", "OCEAN_CODE",
                "LIFE_BOAT", "LIFE_RAFT", "CAP_RATING_HULL", "CAP_RATING_ENGINE", "CAP_RATING_CARGO", "NOX_ME_X",
                "NOX_AUXENG_X", "REG_DATE", "CLASS_SIGN", "YARD_NEW_NO", "DESIGN_DRAFT", "DRAFT_MAX",
                "AIRDRAFT_FRM_KEEL", "CARGO_CARRIER_UOM"),
            new Download("distribution", "TELNORO_DISTRIBUTION", new[] { "DISTGRP_ID" },
                "DISTGRP_NAME", "DISTGRP_SHARED", "CATEGORY_ID", "CONTRACT"),
            new Download("distributionaccess", "TELNORO_DISTRIBUTIONACCESS", new[] { "DB_ID", "DISTGRP_ID" },
                "ACCESS_MODE"),
            new Download("reportmain", "TELNORO_RPT_MAIN", new[] { "REC_ID" },
                "RPT_NO", "RPT_LINKREC", "ITEM_CODE", "USER_RPTNO", "DESCRIPTION", "STATUS_CODE", "VESSEL_ID",
                "ORIGINAL", "CONFIDENTIAL", "ETM", "RESPONSIBLE", "INVOLVE_CREW", "INVOLVE_PERSONNEL",
                "INVOLVE_PASSENGER", "INVOLVE_VSLDAMAGE", "INVOLVE_CARGODAMAGE", "INVOLVE_THIRDPARTY",
                "INVOLVE_ENVDAMAGE", "INVOLVE_COMMERCIAL", "SENT_BY", "SENT_DATE", "CLOSE_BY", "CLOSE_DATE",
                "EARNING_CAPACITY", "RPT_EVENTDATE", "RPT_REPLDATE", "OVERDUE_PERIOD", "LAST_CLOSE_DATE",
                "READY_CLOSE", "REASSESSMENT_PERIOD", "INITIATOR_NAME", "LAST_CLOSE_BY", "NO_OF_NONCONFORMITY",
                "NO_OF_OBSERVATION", "NONCONFORMITY_OPEN", "OBSERVATION_OPEN", "INVOLVE_EXTENSION",
                "EXTENSION_DATE", "EXTENSION_REASON", "INVOLVE_INTERNAL", "INVOLVE_EXTERNAL", "SFI_TRANSFER",
                "NONCONFORMITY_CODE", "COMPANY_CODE", "EXTERNAL_DATE", "COMMERCIAL_LINE", "OWNER_AGENT",
                "INCHARGE_AGENT", "INVOLVE_PNI", "PNI_CODE", "VOYAGE_NO", "CHARTERER", "SHIP_MASTER",
                "SUPERINTENDENT", "OPERATION_MANAGER", "ROOTCAUSE_ANALYSIS", "INVOLVE_MASTER", "INV_FIRST_NAME",
                "INV_LAST_NAME", "INV_CONTACT", "INV_RANK", "INV_NATIONALITY", "INVOLVE_PNI_NUMBER",
                "COC_AUDIT_INS_TYPE", "COC_TYPE_RPTNO_ID", "COC_START_DATE", "COC_TO_DATE", "COC_ISSUE_DATE",
                "COC_OVERDUE_DATE", "COC_INSPECTION_PORT", "COC_AUDITOR_INSPECTOR_ID", "COC_SOCIETY_ID",
                "COC_CLASS_ID_NUMBER", "COC_CLASS_JOB_ID", "PROJECT_CODE", "OA_SEQ_KEY", "OA_STATUS_ID",
                "OA_APPROVAL_CODE", "OA_REQUESTOR_LEVEL", "AUTHORITY", "NONCONFORMITY_OVERDUE",
                "OBSERVATION_OVERDUE", "AUDIT_EVENT_LINKREC", "REVIEW_STATUS", "REVIEW_DATE", "REVIEW_BY",
                "VSL_FOLLOWUP", "OFF_FOLLOWUP")
                { VesselFilter = "VESSEL_ID = @VESSEL_ID" },
            new Download("reportauditinspect", "TELNORO_RPT_AUDIT_INSPECT", new[] { "REC_ID" },
                "RPT_REC", "AUDITINSPECT_CODE", "DESCRIPTION", "PLN_PROPOSED_AUIS_DATETOVSL",
                "PLN_PROPOSED_AUIS_PORTTOVSL", "PLN_AUIS_REQUEST_TOVSL", "PLN_AUIS_CONFIRM_FROMVSL",
                "PLN_AUIS_REQUEST_TO_AUTH", "PLN_AUIS_CONFIRM_FROM_AUTH", "PLN_INITIAL_AUIS_DATE",
                "PLN_INITIAL_AUIS_PORT", "PLN_PRE_AUIS_MEETING", "PLN_SELF_ASS_DATE_FROM", "PLN_SELF_ASS_DATE_TO",
                "PLN_SELF_ASS_DATE_COMPLETED", "PLN_SELF_ASS_FROM_VSL", "PLN_LIST_RECEIVED_FROM_VSL",
                "PLN_SUPPLIED_STORES_TO_VSL", "PLN_AUIS_RESCHEDULE_DATE", "PLN_RESCHEDULE_DATE_TO_ALL",
                "PLN_FINAL_AUIS_DATE", "PLN_FINAL_AUIS_PORT", "INSPECTOR", "PLN_AUDITINSPECT_RESULT",
                "SASS_INFORM_VSL_AUIS_DATE", "SASS_CHECKLIST_COMPLETED", "SASS_PRE_AUIS_ALL_DEPT",
                "SASS_DATE_TO_SHORE", "SASS_FEEDBACK_FROM_OFFICE", "AUDITINSPECT_DATE_FROM", "AUDITINSPECT_DATE_TO",
                "AUDITINSPECT_STATUS", "VALIDITY_DATE_FROM", "VALIDITY_DATE_TO", "RESULT_VALIDDATE", "AUIS_PORT",
                "AUIS_INSPECTOR", "DETENTION", "PORT_AGENT", "ACTION_CODE", "SECOND_AUDITOR")
                { VesselFilter = "RPT_REC IN (SELECT REC_ID FROM TELNORO_RPT_MAIN WHERE VESSEL_ID = @VESSEL_ID)" },
            new Download("reportvettingchecklistgroup", "TELNORO_RPT_VETTING_CHECKLISTGRP", new[] { "REC_ID" },
                "RPT_REC", "CHECKLISTTMPL_RECID", "SELFASS_CHECKLIST", "VETTING_CHECKLIST")
                { VesselFilter = "RPT_REC IN (SELECT REC_ID FROM TELNORO_RPT_MAIN WHERE VESSEL_ID = @VESSEL_ID)" },
            new Download("reportvettingchecklist", "TELNORO_RPT_VETTING_CHECKLIST", new[] { "REC_ID" },
                "VETTCHECKLISTGRP_RECID", "REC_REVDBID", "REC_REPLDATE", "REC_DELETED", "REC_CREATOR",
                "REC_CREDATE", "REC_REVISOR", "REC_REVDATE", "COMPLIANCE", "COMMENTS", "CHECKLISTTMPL_ITEM_RECID",
                "NOT_APPLICABLE", "NC", "OBS", "DEF", "VETTCHECKLISTLOG_LAST_REC", "NOT_SEEN", "INSPCOND_CODE")
                { VesselFilter = "VETTCHECKLISTGRP_RECID IN (SELECT G.REC_ID FROM TELNORO_RPT_VETTING_CHECKLISTGRP G INNER JOIN TELNORO_RPT_MAIN M ON G.RPT_REC = M.REC_ID WHERE M.VESSEL_ID = @VESSEL_ID)" },
        };
    }
}
