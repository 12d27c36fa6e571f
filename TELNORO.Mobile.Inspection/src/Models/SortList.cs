/*
 * Pairs a key with a list of items; the constructor sets both, and both stay writable.
 */
using System.Collections.Generic;


namespace TELNORO.Mobile.Inspection.Models
{
    public class SortList<TKey, TSource>
    {
        public TKey Key { get; set; }
        public List<TSource> List { get; set; }
        public SortList(TKey key, List<TSource> list)
        {
            Key = key;
            List = list;
        }
    }

}
