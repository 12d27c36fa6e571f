using System.Linq;
using System.Threading.Tasks;
using System.Collections.Specialized;

namespace TELNORO.Mobile.Infrastructure.Application
{
    /// <summary>
    /// Change tracking of the group: documents added since the last commit are New, documents
    /// taken out of the group wait in the trash until a commit drops them or a revert brings the
    /// existing ones back.
    /// </summary>
    public partial class DocumentGroup
    {
        /// <summary>
        /// Accepts the current documents: new documents become existing ones and the trash is
        /// emptied.
        /// </summary>
        public void Commit()
        {
            foreach (var document in _Document.Where(x => x.Status == DCStatus.New))
                document._Status = DCStatus.Existed;

            _Trash.Clear();
        }

        public Task CommitAsync() => Task.Run(Commit);

        /// <summary>
        /// Goes back to the last commit: new documents leave the group and existing documents in
        /// the trash come back, at the end of the list.
        /// </summary>
        public void Revert()
        {
            _Document.RemoveAll(x => x.Status == DCStatus.New);
            _Document.AddRange(_Trash.Where(x => x.Status == DCStatus.Existed));
            _Trash.Clear();

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public Task RevertAsync() => Task.Run(Revert);

        /// <summary>
        /// A new document that was removed again before a commit is no change.
        /// </summary>
        public bool HasChanges() => _Trash.Any(x => x.Status == DCStatus.Existed) || _Document.Any(x => x.Status == DCStatus.New);
    }
}
