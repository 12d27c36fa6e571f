/*
 * Read-only, key-based view over every entry of the registered FormCollections, in registration
 * order, addressed by Id or by Tag. Nothing is indexed: each lookup, count or key list
 * re-enumerates the collections through GetFormEnumerable, so results reflect their current
 * contents. Indexers use First and throw InvalidOperationException when nothing matches, while
 * ContainsKey and TryGetValue use FirstOrDefault instead. Duplicate keys resolve to the first
 * match.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TELNORO.Style.Android.Form
{
    public class FormDictionary
        : IEnumerable<FMData>, IReadOnlyDictionary<string, FMData>, IReadOnlyDictionary<int, FMData>
    {
        /// <summary>
        /// The FMData type argument is spelled out because the class implements IEnumerable for
        /// FMData and for both KeyValuePair types, which makes inference ambiguous.
        /// </summary>
        public FMData this[string id] => this.First<FMData>(x => x.Id == id);
        public FMData this[int tag] => this.First<FMData>(x => x.Tag == tag);
        /// <summary>
        /// The two-key forms first find the collection whose own Id or Tag matches, then search
        /// only that collection's direct items.
        /// </summary>
        public FMData this[string parent_id, string id] => _FormCollection.First(x => x.Id == parent_id).First(x => x.Id == id);
        public FMData this[string parent_id, int tag] => _FormCollection.First(x => x.Id == parent_id).First(x => x.Tag == tag);
        public FMData this[int parent_tag, string id] => _FormCollection.First(x => x.Tag == parent_tag).First(x => x.Id == id);
        public FMData this[int parent_tag, int tag] => _FormCollection.First(x => x.Tag == parent_tag).First(x => x.Tag == tag);
        public int Count => this.Count<FMData>();
        public virtual List<FormCollection> FormCollection => _FormCollection;
        private List<FormCollection> _FormCollection = new List<FormCollection>();
        /// <summary>
        /// Keys may repeat, since Id and Tag are not required to be unique.
        /// </summary>
        IEnumerable<string> IReadOnlyDictionary<string, FMData>.Keys => this.Select<FMData, string>(x => x.Id);
        IEnumerable<FMData> IReadOnlyDictionary<string, FMData>.Values => this;
        IEnumerable<int> IReadOnlyDictionary<int, FMData>.Keys => this.Select<FMData, int>(x => x.Tag);
        IEnumerable<FMData> IReadOnlyDictionary<int, FMData>.Values => this;

        public virtual void Add(FormCollection collection) => _FormCollection.Add(collection);
        public virtual void Remove(FormCollection collection) => _FormCollection.Remove(collection);

        /// <summary>
        /// Id defaults to null and Tag to 0, so ContainsKey(0) is true whenever any entry keeps its
        /// default Tag.
        /// </summary>
        public virtual bool ContainsKey(string id) => this.FirstOrDefault<FMData>(x => x.Id == id) != null;
        public virtual bool ContainsKey(int tag) => this.FirstOrDefault<FMData>(x => x.Tag == tag) != null;

        public virtual bool TryGetValue(string id, out FMData value) => (value = this.FirstOrDefault<FMData>(x => x.Id == id)) != null;
        public virtual bool TryGetValue(int tag, out FMData value) => (value = this.FirstOrDefault<FMData>(x => x.Tag == tag)) != null;

        /// <summary>
        /// Returns a live filtered view that holds this dictionary, not a snapshot.
        /// </summary>
        public virtual FormDictionaryConvertor<TFMData> Convert<TFMData>() where TFMData : FMData => new FormDictionaryConvertor<TFMData>(this);


        public IEnumerator<FMData> GetEnumerator()
        {
            foreach (var form_collection in _FormCollection)
                foreach (var data in ((IFormCollection)form_collection).GetFormEnumerable())
                    yield return data;
        }
        IEnumerator<KeyValuePair<string, FMData>> IEnumerable<KeyValuePair<string, FMData>>.GetEnumerator()
        {
            using (var enumerator = GetEnumerator())
                while (enumerator.MoveNext())
                {
                    var data = enumerator.Current;
                    yield return new KeyValuePair<string, FMData>(data.Id, data);
                }
        }
        IEnumerator<KeyValuePair<int, FMData>> IEnumerable<KeyValuePair<int, FMData>>.GetEnumerator()
        {
            using (var enumerator = GetEnumerator())
                while (enumerator.MoveNext())
                {
                    var data = enumerator.Current;
                    yield return new KeyValuePair<int, FMData>(data.Tag, data);
                }
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
