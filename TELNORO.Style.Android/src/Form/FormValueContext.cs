/*
 * Immutable record of a changed value from a form entry, holding the source entry, action,
 * property name and new value. It is delivered to ValueChanged handlers and relayed by
 * FormCollection.
 */
namespace TELNORO.Style.Android.Form
{
    public class FormValueContext
    {
        public FMData Data { get; }
        public FormAction Action { get; }
        public string Name { get; }
        public object Value { get; }

        internal FormValueContext(FMData data, FormAction action, string name, object value)
        {
            Data = data;
            Action = action;
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Reference identity only: with obj typed object, the custom == overloads below are not
        /// chosen.
        /// </summary>
        public override bool Equals(object obj) => obj == this;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Comparing with an entry, an action or a name tests Data, Action or Name respectively, so
        /// context == someName checks the property name. The explicit casts extract those same
        /// fields.
        /// </summary>
        public static bool operator ==(FormValueContext context, FMData data) => context.Data == data;
        public static bool operator !=(FormValueContext context, FMData data) => context.Data != data;
        public static bool operator ==(FormValueContext context, FormAction action) => context.Action == action;
        public static bool operator !=(FormValueContext context, FormAction action) => context.Action != action;
        public static bool operator ==(FormValueContext context, string name) => context.Name == name;
        public static bool operator !=(FormValueContext context, string name) => context.Name != name;
        public static explicit operator FMData(FormValueContext context) => context.Data;
        public static explicit operator FormAction(FormValueContext context) => context.Action;
        public static explicit operator string(FormValueContext context) => context.Name;
    }
}
