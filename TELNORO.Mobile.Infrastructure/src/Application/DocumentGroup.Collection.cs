using System.Collections.Generic;
using System.Collections.Specialized;

namespace TELNORO.Mobile.Infrastructure.Application
{
    /// <summary>
    /// Class <c>DocumentGroup</c> model represents a collection of document .
    /// </summary>
    public partial class DocumentGroup : IReadOnlyList<Document>, ITracker, INotifyCollectionChanged
    {
        /// <summary>
        /// Event  <c>CollectionChanged</c> model represents the collection Changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private List<Document> _Document;
        private List<Document> _Trash;

        /// <summary>
        /// Document object indexer.
        /// </summary>
        /// <param name="index">index.</param>
        public Document this[int index]
        {
            // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the list;
            // there is no setter.
            get { return _Document[index]; }
        }

        /// <summary>
        /// Document cache.
        /// </summary>
        public DocumentCache DocumentCache { get; }

        /// <summary>
        /// Gets the number of documents.
        /// </summary>
        public int Count { get => _Document.Count; }

        /// <summary>
        ///soruce collection.
        /// </summary>
        public IEnumerator<Document> GetEnumerator()
        {
            // Returns the list's own enumerator, so changing the list during a foreach throws
            // InvalidOperationException.
            return _Document.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration reuses the generic enumerator, so both walk the same list.
            return this.GetEnumerator();
        }
    }
}
