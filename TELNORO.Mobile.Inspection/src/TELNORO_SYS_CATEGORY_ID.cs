/*
 * Gives each category a fixed numeric code. The event, audit, inspection and vetting report codes
 * are each followed by sub-codes just above them, which the indentation groups. DEFECTS and
 * FINDING stand outside these groups. Changing a value changes the number the member converts to.
 */
namespace TELNORO.Mobile.Inspection
{
    public enum TELNORO_SYS_CATEGORY_ID
    {
        DEFECTS = 1585,
        FINDING = 3051,

        EVENT_REPORT = 3100,
            ACCIDENT_INCIDENT_REPORT = 3120,
            NEAR_MISS_REPORT = 3140,
            NON_CONFORMITY_REPORT = 3160,
            SUGGEST_FOR_IMPROVEMENT_REPORT = 3180,
            CONDITION_OF_CLASS_AUTHORITY_REPORT = 3190,

        AUDIT_REPORT = 3200,
            AUDIT_CHECKLIST_ITEM = 3201,
            AUDIT_NON_CONFORMITY = 3202,
            AUDIT_OBSERVATION = 3203,
            AUDIT_DEFICIENCY = 3204,

        INSPECTION_REPORT = 3250,
            INSPECTION_CHECKLIST_ITEM = 3251,
            INSPECTION_NON_CONFORMITY = 3252,
            INSPECTION_OBSERVATION = 3253,
            INSPECTION_DEFICIENCY = 3254,

        VETTING_REPORT = 3300,
            VETTING_CHECKLIST_ITEM = 3301,
            VETTING_NON_CONFORMITY = 3302,
            VETTING_OBSERVATION = 3303,
            VETTING_DEFICIENCY = 3304,
    }
}
