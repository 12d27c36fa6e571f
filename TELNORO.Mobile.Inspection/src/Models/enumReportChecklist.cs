namespace TELNORO.Mobile.Inspection.Models
{
    /// <summary>
    /// A checklist item's category, by its position in ReportChecklist.CategoryList
    /// (ReportChecklist.CompIndex to NSIndex).
    /// </summary>
    public enum enumReportChecklist
    {
        Compliance = ReportChecklist.CompIndex,
        NotApplicable = ReportChecklist.NAIndex,
        NonConformity = ReportChecklist.NCIndex,
        Observation = ReportChecklist.ObsIndex,
        Deficiency = ReportChecklist.DefIndex,
        NotSeen = ReportChecklist.NSIndex
    }
}
