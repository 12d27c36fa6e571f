/*
 * Keeps input models under string keys and offers typed lookups that cast the stored entry to a
 * concrete input type. Each accessor has two forms: one casts the entry stored under the key, and
 * the other treats that entry as an InputGroupData and casts the child at the given index. A key
 * that is absent throws KeyNotFoundException, and an entry of another type throws
 * InvalidCastException. ToList and the implicit conversion return the values as a list.
 */
using TELNORO.Common.Utilities.Extension;
using System.Collections.Generic;
using System.Linq;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class InputDictionary : Dictionary<string, InputData>
    {
        public virtual List<InputData> ToList()
        {
            // Projects each key/value pair to its value, so the list follows the dictionary's
            // enumeration order.
            return this.ToList<KeyValuePair<string, InputData>, InputData>(x => x.Value);
        }

        public virtual LabelData Label(string key)
        {
            return (LabelData)this[key];
        }

        public virtual LabelData Label(string key, int index)
        {
            // The indexed form requires the entry to be a group, and the index counts into that
            // group's children. For example, Label("g", 1) returns the second child of group "g",
            // cast to LabelData.
            return (LabelData)((InputGroupData)this[key])[index];
        }

        public virtual TextInputData TextInput(string key)
        {
            return (TextInputData)this[key];
        }

        public virtual TextInputData TextInput(string key, int index)
        {
            return (TextInputData)((InputGroupData)this[key])[index];
        }

        public virtual DateTimeInputData DTInput(string key)
        {
            return (DateTimeInputData)this[key];
        }

        public virtual DateTimeInputData DTInput(string key, int index)
        {
            return (DateTimeInputData)((InputGroupData)this[key])[index];
        }

        public virtual RadioBooleanInputData RadioBoolInput(string key)
        {
            return (RadioBooleanInputData)this[key];
        }

        public virtual RadioBooleanInputData RadioBoolInput(string key, int index)
        {
            return (RadioBooleanInputData)((InputGroupData)this[key])[index];
        }

        public virtual ItemPickerInputData PickerInput(string key)
        {
            return (ItemPickerInputData)this[key];
        }

        public virtual ItemPickerInputData PickerInput(string key, int index)
        {
            return (ItemPickerInputData)((InputGroupData)this[key])[index];
        }

        public virtual TreePickerInputData TreePickerInput(string key)
        {
            return (TreePickerInputData)this[key];
        }

        public virtual TreePickerInputData TreePickerInput(string key, int index)
        {
            return (TreePickerInputData)((InputGroupData)this[key])[index];
        }

        public virtual ActionInputGroupData ActionInput(string key)
        {
            return (ActionInputGroupData)this[key];
        }

        public virtual ActionInputGroupData ActionInput(string key, int index)
        {
            return (ActionInputGroupData)((InputGroupData)this[key])[index];
        }

        public virtual DocumentInputData DocInput(string key)
        {
            return (DocumentInputData)this[key];
        }

        public virtual DocumentInputData DocInput(string key, int index)
        {
            return (DocumentInputData)((InputGroupData)this[key])[index];
        }

        /// <summary>
        /// Lets an InputDictionary be passed wherever a List&lt;InputData&gt; is expected. Because
        /// it calls the virtual ToList, an override in a subclass is used here too.
        /// </summary>
        public static implicit operator List<InputData>(InputDictionary collection)
        {
            return collection.ToList();
        }

    }
}
