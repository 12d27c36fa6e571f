/*
 * Holds a list of FMData items running from a current item to a target, plus the action, name and
 * value given to the constructor. The constructor stores the target as the only item. Add pushes
 * items onto the front, so the last item stays the target, and Next drops the front item to step
 * toward it. The comparison operators and explicit casts compare or return the target, action or
 * name directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TELNORO.Style.Android.Form
{
    public class FormViewContext : IReadOnlyList<FMData>
    {
        public FMData this[int index] => _List[index];

        public int Count => _List.Count;

        List<FMData> _List = new List<FMData>();

        /// <summary>
        /// Current reads index 0 and Target reads the last index; both use First/Last, which throw
        /// if the list is empty.
        /// </summary>
        public FMData Current => _List.First();
        public FMData Target => _List.Last();

        public FormAction Action { get; }
        public string Name { get; }
        public object[] Value { get; }

        internal FormViewContext(FMData data, FormAction action, string name, object[] value)
        {
            _List.Add(data);
            this.Action = action;
            this.Name = name;
            this.Value = value;
        }

        public FormViewContext Add(FMData data)
        {
            _List.Insert(0, data);
            return this;
        }

        /// <summary>
        /// Removes the front item and returns the new front; when only the target is left, this
        /// call empties the list and the read of Current throws.
        /// </summary>
        public FMData Next()
        {
            _List.RemoveAt(0);
            return Current;
        }

        public IEnumerator<FMData> GetEnumerator()
            => _List.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
            => GetEnumerator();

        /// <summary>
        /// Equality here is reference identity; the typed == and != overloads below compare Target,
        /// Action or Name and do not go through Equals.
        /// </summary>
        public override bool Equals(object obj)
            => obj == this;

        public override int GetHashCode()
            => base.GetHashCode();

        public static bool operator ==(FormViewContext context, FMData data)
            => context.Target == data;

        public static bool operator !=(FormViewContext context, FMData data)
            => context.Target != data;

        public static bool operator ==(FormViewContext context, FormAction action)
            => context.Action == action;

        public static bool operator !=(FormViewContext context, FormAction action)
            => context.Action != action;

        public static bool operator ==(FormViewContext context, string name)
            => context.Name == name;

        public static bool operator !=(FormViewContext context, string name)
            => context.Name != name;

        public static explicit operator FMData(FormViewContext context)
            => context.Target;

        public static explicit operator FormAction(FormViewContext context)
            => context.Action;

        public static explicit operator string(FormViewContext context)
            => context.Name;
    }
}
