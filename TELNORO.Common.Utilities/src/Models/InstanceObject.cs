using TELNORO.Common.Utilities.Extension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELNORO.Common.Utilities.Models
{
    /// <summary>
    /// 
    /// </summary>
    public static class InstanceObject
    {
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="TInstance"></typeparam>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static InstanceObject<TInstance, TSource> Create<TInstance, TSource>(TSource source)
        {
            return new InstanceObject<TInstance, TSource>(source);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="TInstance"></typeparam>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="instance"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public static InstanceObject<TInstance, TSource> Create<TInstance, TSource>(TInstance instance, TSource source)
        {
            return new InstanceObject<TInstance, TSource>(instance, source);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="TInstance"></typeparam>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static List<InstanceObject<TInstance, TSource>> ToInstanceList<TInstance, TSource>(this IEnumerable<TSource> collection)
        {
            // A new TInstance is created for each item, so no instance is shared between items.
            return collection.Select(x => new InstanceObject<TInstance, TSource>(x)).ToList();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="TInstance"></typeparam>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="collection"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static List<InstanceObject<TInstance, TSource>> ToInstanceList<TInstance, TSource>(this IEnumerable<TSource> collection, Func<TSource, TInstance> instance)
        {
            // The factory is called once per item, in order, while the list is built.
            return collection.Select(x => new InstanceObject<TInstance, TSource>(instance(x), x)).ToList();
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="TInstance"></typeparam>
    /// <typeparam name="TSource"></typeparam>
    public class InstanceObject<TInstance, TSource>
    {
        /// <summary>
        /// 
        /// </summary>
        public TInstance Instance { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public TSource Source { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="source"></param>
        public InstanceObject(TSource source)
        {
            // TInstance needs a public parameterless constructor, or this throws at run time; for
            // a value type it gives the default value.
            this.Instance = (TInstance)Activator.CreateInstance(typeof(TInstance));
            this.Source = source;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="source"></param>
        public InstanceObject(TInstance instance, TSource source)
        {
            this.Instance = instance;
            this.Source = source;
        }
    }
}
