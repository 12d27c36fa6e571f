/*
 * Pairs a CATEGORY_ID with its DESCRIPTION; the constructor sets both, and both stay writable.
 */
namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_EVENT_TYPE
    {
        public REPORT_EVENT_TYPE(string id, string description)
        {
            CATEGORY_ID = id;
            DESCRIPTION = description;
        }

        public string CATEGORY_ID { get; set; }
        public string DESCRIPTION { get; set; }
    }
}
