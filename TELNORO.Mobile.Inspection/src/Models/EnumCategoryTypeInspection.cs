using System.Collections.Generic;
using System.Linq;

namespace TELNORO.Mobile.Inspection.Models
{
    /// <summary>
    /// The kind of action row a change record stands for; its byte value is the record's
    /// RPTTYPE_CODE.
    /// </summary>
    public enum EnumCategoryTypeInspection : byte
    {
        VSL_CORRECTION = 1,
        MAIN_IMPROVEMENT = 2
    }

    public static class EnumCategoryTypeInspectionExtension
    {
        /// <summary>
        /// The change records of the given kind only.
        /// </summary>
        public static TELNORO_SYS_SF_RPTTYPE[] CleanUp(this IEnumerable<TELNORO_SYS_SF_RPTTYPE> records, EnumCategoryTypeInspection type)
        {
            return records.Where(x => x.RPTTYPE_CODE == ((byte)type).ToString()).ToArray();
        }
    }
}
