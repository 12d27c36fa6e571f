using System;
using System.Collections.Generic;
using System.Linq;

namespace TELNORO.Common.Utilities.Extension
{
    public static class UtilCollection
    {
        public static void ForEach<TSource>(this IEnumerable<TSource> collection, Action<TSource> action)
        {
            foreach (var item in collection)
            {
                action(item);
            }
        }

        /// <summary>
        /// The action also gets the position of the item, counted from 0.
        /// </summary>
        public static void ForEach<TSource>(this IEnumerable<TSource> collection, Action<TSource, int> action)
        {
            var index = 0;

            foreach (var item in collection)
            {
                action(item, index++);
            }
        }

        /// <summary>
        /// The items joined with separator between them: ["A", "B"] with ", " gives "A, B".
        /// </summary>
        public static string Join(this IEnumerable<string> collection, string separator)
            => string.Join(separator, collection);

        public static TResult[] ToArray<TSource, TResult>(this IEnumerable<TSource> collection, Func<TSource, TResult> selector)
            => collection.Select(selector).ToArray();

        public static List<TResult> ToList<TSource, TResult>(this IEnumerable<TSource> collection, Func<TSource, TResult> selector)
            => collection.Select(selector).ToList();

        /// <summary>
        /// Flattens the collections into one sequence, in order: [[1, 2], [3]] gives [1, 2, 3].
        /// </summary>
        public static IEnumerable<TSource> Combine<TSource>(this IEnumerable<IEnumerable<TSource>> collection)
            => collection.SelectMany(x => x);

        /// <summary>
        /// obj followed by the items of args, as one array: the argument list of a handler that
        /// takes obj first.
        /// </summary>
        public static object[] ObjArray(this object obj, object[] args)
            => new object[] { obj }.Concat(args).ToArray();
    }
}
