using System;
using System.Linq.Expressions;
using System.Reflection;

namespace TELNORO.Common.Utilities.Extension
{
    public static class UtilExpression
    {
        /// <summary>
        /// Set value to a property.
        /// </summary>
        /// <param name="source">The instance to set value.</param>
        /// <param name="property">The property to be set value.</param>
        /// <param name="value">The value to be set.</param>
        public static void Set<TSource, TTarget>(this TSource source, Expression<Func<TSource, TTarget>> property, TTarget value)
        {
            // A lambda returning a value type through a wider type wraps the member in a Convert
            // node (UnaryExpression), so the member is read from its operand. The selector must
            // name a property; a field or method makes the cast fail.
            var property_name = property.Body is UnaryExpression
                                ? UtilConversion.ICast<PropertyInfo>(UtilConversion.ICast<MemberExpression>(((UnaryExpression)property.Body).Operand).Member).Name
                                : UtilConversion.ICast<PropertyInfo>(UtilConversion.ICast<MemberExpression>(property.Body).Member).Name;

            // A null source is a silent no-op, and so is a runtime type with no public property of
            // that name.
            if (source != null)
            {
                source.GetType()?.GetProperty(property_name)
                                ?.SetValue(source, value); // Base on [TSource], get base-source's type and set value.
            }
        }

        /// <summary>
        /// Execute a action and then return a value after excution completed.
        /// </summary>
        /// <typeparam name="TSource">The type of result.</typeparam>
        /// <param name="action">The action that waiting to be execute.</param>
        /// <param name="value">The value result.</param>
        /// <returns></returns>
        public static TSource Return<TSource>(Action action, TSource value)
        {
            // A null action is skipped, and the value is still returned.
            action?.Invoke();

            return value;
        }
    }
}
