using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace TELNORO.Common.Utilities.Extension
{
    public static class UtilReflection
    {
        /// <summary>
        /// This property has specifed attribute by full name.
        /// </summary>
        /// <param name="property">The property may have specifed property.</param>
        /// <param name="type_full_name">The full name of attribute. ex: Class.FullName</param>
        /// <returns>True: has attribute. False: doesn't have attribtue.</returns>
        public static bool HasAttribute(this PropertyInfo property, string type_full_name)
            => property.CustomAttributes.FirstOrDefault(x => x.AttributeType.FullName == type_full_name) != null;

        /// <summary>
        /// This property has specifed attribute by <typeparamref name="Type"/>.
        /// </summary>
        /// <param name="property">The property may have specifed attribute.</param>
        /// <param name="type">The <see cref="Type"/> of specifed attribute to check.</param>
        /// <returns>True: has attribute. False: doesn't have attribtue.</returns>
        public static bool HasAttribute(this PropertyInfo property, Type type)
            => Attribute.IsDefined(property, type);

        /// <summary>
        /// Create instance of <see cref="Type"/>.
        /// </summary>
        /// <typeparam name="TSource">The <see cref="Type"/> of object to create instance.</typeparam>
        /// <param name="type">The extension <see cref="Type"/>.</param>
        /// <returns>Dynamic <see cref="Type"/> class instance.</returns>
        public static TSource CreateInstance<TSource>(this Type type)
            => (TSource)Activator.CreateInstance(type);

        /// <summary>
        /// Create instance of <see cref="Type"/>.
        /// </summary>
        /// <typeparam name="TSource">The <see cref="Type"/> of object to create instance.</typeparam>
        /// <param name="type">The extension <see cref="Type"/>.</param>
        /// <param name="args">Arguments of extension class constructor.</param>
        /// <returns>Dynamic <see cref="Type"/> class instance.</returns>
        public static TSource CreateInstance<TSource>(this Type type, params object[] args)
            => (TSource)Activator.CreateInstance(type, args);

        /// <summary>
        /// Get custom attribute from type.
        /// </summary>
        /// <typeparam name="TSource">The <see cref="type"/> of custom attribute.</typeparam>
        /// <param name="type">The attribute owner.</param>
        /// <returns>The target attribute value.</returns>
        public static TSource GetCustomAttribute<TSource>(Type type)
            where TSource : Attribute
            => (TSource)Attribute.GetCustomAttribute(type, typeof(TSource));

        /// <summary>
        /// Get all custom attribute from type.
        /// </summary>
        /// <typeparam name="TSource">The <see cref="type"/> of custom attribute.</typeparam>
        /// <param name="type">The attribute owner.</param>
        /// <returns>The target attribute value.</returns>
        public static TSource[] GetCustomAttributes<TSource>(Type type)
            where TSource : Attribute
            => (TSource[])Attribute.GetCustomAttributes(type, typeof(TSource));

        /// <summary>
        /// [Base Class] trans to [Derived Class].
        /// </summary>
        /// <typeparam name="TSource">The type of to be base class object.</typeparam>
        /// <typeparam name="TTSource">The type of to be derived class object.</typeparam>
        /// <param name="base_class">The base class to be trans to derived class.</param>
        /// <param name="class_inherited_base">The derived class which inherited base class.</param>
        /// <returns>Base class trans to derived class(class who's inherited base class).</returns>
        public static TTSource BaseToClass<TSource, TTSource>(this TSource base_class, TTSource class_inherited_base)
            where TTSource : TSource
        {
            // Copies every public property of the runtime base object onto the target by name.
            // Each must exist and be writable on the target's runtime type, or
            // GetProperty/SetValue throws. Values are assigned, so reference-typed properties end
            // up shared by both objects.
            base_class.GetType()
                      .GetProperties()
                      .ForEach(x => class_inherited_base.GetType()
                                                        .GetProperty(x.Name)
                                                        .SetValue(class_inherited_base, x.GetValue(base_class)));

            return class_inherited_base;
        }

        /// <summary>
        /// Get [PropertyInfo] from [Expression].
        /// </summary>
        /// <param name="property">The property which waiting to be convert to [PropertyInfo].</param>
        /// <returns><see cref="PropertyInfo"/></returns>
        public static PropertyInfo GetPropertyInfo(Expression property)
        {
            // Value-typed properties selected as object arrive wrapped in a Convert node, so the
            // member is unwrapped from the operand. Any other expression shape makes the cast
            // throw.
            var body = property as MemberExpression ?? (MemberExpression)((UnaryExpression)property)?.Operand;

            // The cast fails if the selected member is a field rather than a property.
            return (PropertyInfo)body.Member;
        }

        /// <summary>
        /// Get [Property-Name] from [Expression].
        /// </summary>
        /// <param name="property">The property which waiting to be convert to [Property-Name].</param>
        /// <returns>[Property-Name]</returns>
        public static string GetPropertyName(Expression property)
        {
            // Same unwrapping as GetPropertyInfo. Because it only reads Member.Name, a field
            // selector also works here.
            var action_methodCall_node = property as MemberExpression ?? (MemberExpression)((UnaryExpression)property).Operand;

            return action_methodCall_node.Member.Name;
        }

        /// <summary>
        /// Get [PropertyInfo] from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The class that have the property to be get.</typeparam>
        /// <param name="property">The generic type's property.</param>
        /// <returns><see cref="PropertyInfo"/></returns>
        public static PropertyInfo GetPropertyInfo<TSource>(Expression<Func<TSource, object>> property)
            => GetPropertyInfo(property.Body);

        /// <summary>
        /// Get [Property-Name] from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The class that have the property to be get.</typeparam>
        /// <param name="property">The generic type's property.</param>
        /// <returns>[Property-Name]</returns>
        public static string GetPropertyName<TSource>(Expression<Func<TSource, object>> property)
            => GetPropertyName(property.Body);

        /// <summary>
        /// Get [PropertyInfo] collection from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The class that have the property to be get.</typeparam>
        /// <param name="property">The generic type's property.</param>
        /// <returns><see cref="IEnumerable{PropertyInfo}"/></returns>
        public static IEnumerable<PropertyInfo> GetPropertiesInfo<TSource>(Expression<Func<TSource, object>> property)
        {
            // Accepts x => x.P, x => (object)x.P, x => new { x.A, x.B } or x => new object[] {
            // x.A, x.B }. Any other body makes the final cast throw. Because this is an iterator,
            // that exception surfaces only when the result is enumerated, not at the call.
            var body = property.Body;

            if (body is MemberExpression memberExpression)
            {
                yield return GetPropertyInfo(memberExpression);
            }
            else
            if (body is UnaryExpression unaryExpression)
            {
                yield return GetPropertyInfo(unaryExpression);
            }
            else
            {
                // For an anonymous object the members are the constructor arguments. For an array
                // they are its element expressions, each of which may carry its own Convert node.
                var bodyExpreesions = body is NewExpression newArrayExpression
                                    ? newArrayExpression.Arguments
                                    : ((NewArrayExpression)body).Expressions;

                foreach (var expression in bodyExpreesions)
                {
                    yield return GetPropertyInfo(expression);
                }
            }
        }

        /// <summary>
        /// Get [Property-Name] collection from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The class that have the property to be get.</typeparam>
        /// <param name="property">The generic type's property.</param>
        /// <returns><see cref="IEnumerable{string}"/></returns>
        public static IEnumerable<string> GetPropertiesName<TSource>(this Expression<Func<TSource, object>> property)
        {
            // Same four accepted shapes as GetPropertiesInfo, with the same deferred failure on
            // enumeration.
            var body = property.Body;

            if (body is MemberExpression memberExpression)
            {
                yield return GetPropertyName(memberExpression);
            }
            else
            if (body is UnaryExpression unaryExpression)
            {
                yield return GetPropertyName(unaryExpression);
            }
            else
            {
                var bodyExpreesions = body is NewExpression newArrayExpression
                                    ? newArrayExpression.Arguments
                                    : ((NewArrayExpression)body).Expressions;

                foreach (var expression in bodyExpreesions)
                {
                    yield return GetPropertyName(expression);
                }
            }
        }

        /// <summary>
        /// Get [PropertyInfo] collection from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The specified class that have the property to get.</typeparam>
        /// <param name="args">The generic type's properties.</param>
        /// <returns><see cref="PropertyInfo[]"/></returns>
        [Obsolete]
        public static PropertyInfo[] GetPropertiesInfo<TSource>(params Expression<Func<TSource, object>>[] args)
            => args.Select(x => GetPropertyInfo(x)).ToArray();

        /// <summary>
        /// Get [Property-Name] collection from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The specified class that have the property to get name.</typeparam>
        /// <param name="args">The generic type's properties.</param>
        /// <returns>[Property-Name[]]</returns>
        [Obsolete]
        public static string[] GetPropertiesName<TSource>(this Expression<Func<TSource, object>>[] args)
            => args.Select(x => GetPropertyName(x)).ToArray();

        /// <summary>
        /// Get [PropertyInfo] collection from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The specified class that have the property to get.</typeparam>
        /// <param name="properties">The generic type's properties.</param>
        /// <returns><see cref="PropertyInfo[]"/></returns>
        [Obsolete]
        public static PropertyInfo[] GetPropertiesInfo<TSource>(Expression<Func<TSource, object[]>> properties)
            => ((NewArrayExpression)properties.Body).Expressions
                                                        .Select(x => (x as MemberExpression ?? (MemberExpression)((UnaryExpression)x).Operand).Member)
                                                        .Cast<PropertyInfo>()
                                                        .ToArray();

        /// <summary>
        /// Get [Property-Name] collection from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The specified class that have the properties to get.</typeparam>
        /// <param name="properties">The generic type's properties name.</param>
        /// <returns>[Property-Name[]]</returns>
        [Obsolete]
        public static string[] GetPropertiesName<TSource>(this Expression<Func<TSource, object[]>> properties)
            => ((NewArrayExpression)properties.Body).Expressions
                                                        .Select(x => (x as MemberExpression ?? (MemberExpression)((UnaryExpression)x).Operand).Member.Name)
                                                        .ToArray();

        /// <summary>
        /// Get properties's name and value[Dictionary-Collection] from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The class that have the properties to get name.</typeparam>
        /// <param name="source">The source that have the properties.</param>
        /// <param name="args">The generic type's properties.</param>
        /// <returns>Properties's name and value[<see cref="Dictionary{string,object}"/>]</returns>
        [Obsolete]
        public static Dictionary<string, object> GetPropertiesNameValue<TSource>(TSource source, params Expression<Func<TSource, object>>[] args)
        {
            // Dictionary.Add throws if the same property is selected twice.
            var result = new Dictionary<string, object>();

            foreach (var expression in args)
            {
                var name = GetPropertyName(expression);

                // The value is read by name from the runtime type of source, so a null source
                // throws.
                result.Add(name, source.GetType().GetProperty(name).GetValue(source));
            }

            return result;
        }

        /// <summary>
        /// Get properties's name and value[Dictionary-Collection] from generic type [TSource].
        /// </summary>
        /// <typeparam name="TSource">The class that have the properties to get name.</typeparam>
        /// <param name="args">The generic type's properties.</param>
        /// <returns>Properties's name and value[<see cref="Dictionary{string,object}"/>]</returns>
        [Obsolete]
        public static Dictionary<string, object> GetPropertiesNameValue<TSource>(params Expression<Func<TSource, object[]>>[] args)
        {
            // Each argument must be a two-element array: the property selector first, then the
            // value expression.
            var result = new Dictionary<string, object>();

            foreach (var expression in args)
            {
                // Only elements 0 and 1 are read. Any further elements are ignored.
                var body = ((NewArrayExpression)expression.Body).Expressions;
                var name = (body[0] as MemberExpression ?? (MemberExpression)((UnaryExpression)body[0]).Operand).Member.Name;
                // The value expression is compiled and invoked on every call and does not receive
                // a source instance. It can only depend on captured or constant values.
                var value = Expression.Lambda<Func<object>>(Expression.Convert(body[1], body[1].Type)).Compile()();

                // Duplicate names throw, just as in the other overload.
                result.Add(name, value);
            }

            return result;
        }
    }
}
