/*
 * Wraps a list together with two more lists, ResultList and PageList, which start empty. The
 * extension methods copy any sequence into a new List and hand it to the list constructor. That
 * constructor keeps the list it gets as List without copying it again, so List, ResultList and
 * PageList are separate lists that the caller fills.
 */
using TELNORO.Common.Utilities.Extension;
using System.Linq;
using System.Collections.Generic;

namespace TELNORO.Common.Utilities.Models
{
    /// <summary>
    /// 
    /// </summary>
    public static class FilterList
    {
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static FilterList<TSource> ToFilterList<TSource>(this IEnumerable<TSource> collection)
        {
            // ToList enumerates the sequence once, so a lazy query runs here and later changes to
            // the source do not reach List. A null collection throws ArgumentNullException.
            return new FilterList<TSource>(collection.ToList());
        }
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="TInstance"></typeparam>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static FilterList<InstanceObject<TInstance, TSource>> ToFilterList<TInstance, TSource>(this IEnumerable<InstanceObject<TInstance, TSource>> collection)
        {
            return new FilterList<InstanceObject<TInstance, TSource>>(collection.ToList());
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="TSource"></typeparam>
    public class FilterList<TSource>
    {
        /// <summary>
        /// 
        /// </summary>
        public List<TSource> List { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public List<TSource> ResultList { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public List<TSource> PageList { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public FilterList()
        {
            List = new List<TSource>();
            ResultList = new List<TSource>();
            PageList = new List<TSource>();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="collection"></param> 
        public FilterList(List<TSource> collection)
        {
            // The caller's list is stored by reference, so edits through List or ClearAll also
            // change that list. A null argument leaves List null.
            this.List = collection;
            this.ResultList = new List<TSource>();
            this.PageList = new List<TSource>();
        }
        /// <summary>
        /// 
        /// </summary>
        public void ClearAll()
        {
            // The null-conditional calls let ClearAll run even after a property was set to null.
            // Lists are emptied in place, so any other holder of the same list sees it emptied.
            List?.Clear();
            ResultList?.Clear();
            PageList?.Clear();
        }
    }
}
