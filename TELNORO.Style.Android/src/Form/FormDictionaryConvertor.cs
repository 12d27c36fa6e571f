/*
 * Typed, live view over a FormDictionary that yields only entries of TFMData and offers the same
 * Id and Tag lookups. Each query re-enumerates the dictionary and skips other types, so single-key
 * lookups and Count consider only TFMData entries. The two-key indexers instead delegate to the
 * dictionary and cast its result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TELNORO.Style.Android.Form
{
    public sealed class FormDictionaryConvertor<TFMData>
        : IEnumerable<TFMData>, IReadOnlyDictionary<string, TFMData>, IReadOnlyDictionary<int, TFMData>
        where TFMData : FMData
    {
        public TFMData this[string id] => this.First<TFMData>(x => x.Id == id);
        public TFMData this[int tag] => this.First<TFMData>(x => x.Tag == tag);
        /// <summary>
        /// The cast happens after the lookup, so when the matched entry is not a TFMData an
        /// InvalidCastException is thrown rather than the search moving on.
        /// </summary>
        public TFMData this[string parent_id, string id] => (TFMData)FormDictionary[parent_id, id];
        public TFMData this[string parent_id, int tag] => (TFMData)FormDictionary[parent_id, tag];
        public TFMData this[int parent_tag, string id] => (TFMData)FormDictionary[parent_tag, id];
        public TFMData this[int parent_tag, int tag] => (TFMData)FormDictionary[parent_tag, tag];
        /// <summary>
        /// Count walks the whole filtered sequence on each call.
        /// </summary>
        public int Count => this.Count<TFMData>();
        public FormDictionary FormDictionary { get; }
        IEnumerable<string> IReadOnlyDictionary<string, TFMData>.Keys => this.Select<TFMData, string>(x => x.Id);
        IEnumerable<TFMData> IReadOnlyDictionary<string, TFMData>.Values => this;
        IEnumerable<int> IReadOnlyDictionary<int, TFMData>.Keys => this.Select<TFMData, int>(x => x.Tag);
        IEnumerable<TFMData> IReadOnlyDictionary<int, TFMData>.Values => this;


        /// <summary>
        /// Internal, so instances come from FormDictionary.Convert.
        /// </summary>
        internal FormDictionaryConvertor(FormDictionary dictionary) => FormDictionary = dictionary;


        /// <summary>
        /// An Id held only by an entry of another type counts as absent here.
        /// </summary>
        public bool ContainsKey(string id) => this.FirstOrDefault<TFMData>(x => x.Id == id) != null;
        public bool ContainsKey(int tag) => this.FirstOrDefault<TFMData>(x => x.Tag == tag) != null;

        public bool TryGetValue(string id, out TFMData value) => (value = this.FirstOrDefault<TFMData>(x => x.Id == id)) != null;
        public bool TryGetValue(int tag, out TFMData value) => (value = this.FirstOrDefault<TFMData>(x => x.Tag == tag)) != null;


        public IEnumerator<TFMData> GetEnumerator()
        {
            // Filtering with a type pattern drops null entries as well as other types.
            foreach (var data in FormDictionary)
                if (data is TFMData cast)
                    yield return cast;
        }
        IEnumerator<KeyValuePair<string, TFMData>> IEnumerable<KeyValuePair<string, TFMData>>.GetEnumerator()
        {
            using (var enumerator = GetEnumerator())
                while (enumerator.MoveNext())
                {
                    var data = enumerator.Current;
                    yield return new KeyValuePair<string, TFMData>(data.Id, data);
                }
        }
        IEnumerator<KeyValuePair<int, TFMData>> IEnumerable<KeyValuePair<int, TFMData>>.GetEnumerator()
        {
            using (var enumerator = GetEnumerator())
                while (enumerator.MoveNext())
                {
                    var data = enumerator.Current;
                    yield return new KeyValuePair<int, TFMData>(data.Tag, data);
                }
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
