/*
 * Defines a form collection of FMData items that can also validate and raise change notifications,
 * with default methods that flatten nested collections depth-first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TELNORO.Style.Android.Form
{
    /// <summary>
    /// Represent form interface
    /// </summary>
    public interface IFormCollection : IReadOnlyList<FMData>, IFormValidator, INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler FormCollectionChanged;
        /// <summary>
        /// get enumerable for store values
        /// </summary>
        IEnumerable<FMData> GetFormEnumerable()
        {
            // Each item is yielded before its children, so a parent comes before the items it
            // contains; nesting is detected by type, not by FormStyle.
            foreach (var item in this)
            {
                yield return item;
                if (item is IFormCollection collection)
                {
                    foreach (var i in collection.GetFormEnumerable())
                    {
                        yield return i;
                    }
                }
            }
        }
        /// <summary>
        /// get enumerable by predicate
        /// </summary>
        /// <param name="predicate">match</param>
        IEnumerable<FMData> GetFormEnumerable(Func<FMData, bool> predicate)
        {
            foreach (var item in this)
            {
                if (predicate(item)) yield return item;
                // Whether to descend depends on FormStyle.Grouping, whatever the predicate
                // returned, so matches inside a group that did not itself match are still
                // returned.
                if (item.FormStyle is FormStyle.Grouping)
                {
                    foreach (var e in (item as IFormCollection).GetFormEnumerable(predicate))
                    {
                        yield return e;
                    }
                }
            }
        }

    }
}
