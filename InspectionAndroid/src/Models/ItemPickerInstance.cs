/*
 * Holds one picker entry, keeping the integer id in string form beside its display text.
 */
namespace InspectionAndroid.Models
{
    public class ItemPickerInstance
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public ItemPickerInstance(int id, string description) 
        { 
            this.Id = id.ToString();
            this.Description = description;
        }
    }
}
