/*
 * Immutable record of an action raised by a form entry, holding the source entry, action kind,
 * name and parameter array. It is passed to ActionInvoked handlers and relayed by FormCollection.
 */
namespace TELNORO.Style.Android.Form
{
    public class FormActionContext
    {
        public FMData Data { get; }
        public FormAction Action { get; }
        public string Name { get; }
        public object[] Parameter { get; }

        internal FormActionContext(FMData data, FormAction action, string name, object[] parameter)
        {
            Data = data;
            Action = action;
            Name = name;
            Parameter = parameter;
        }

        /// <summary>
        /// Equals falls back to reference identity: obj is typed object, so none of the custom ==
        /// overloads apply.
        /// </summary>
        public override bool Equals(object obj) => obj == this;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// These overloads let a handler test a context directly against an entry, an action or a
        /// name; for example, context == someName compares Name. The explicit casts extract the
        /// same three properties.
        /// </summary>
        public static bool operator ==(FormActionContext context, FMData data) => context.Data == data;
        public static bool operator !=(FormActionContext context, FMData data) => context.Data != data;
        public static bool operator ==(FormActionContext context, FormAction action) => context.Action == action;
        public static bool operator !=(FormActionContext context, FormAction action) => context.Action != action;
        public static bool operator ==(FormActionContext context, string name) => context.Name == name;
        public static bool operator !=(FormActionContext context, string name) => context.Name != name;
        public static explicit operator FMData(FormActionContext context) => context.Data;
        public static explicit operator FormAction(FormActionContext context) => context.Action;
        public static explicit operator string(FormActionContext context) => context.Name;
    }
}
