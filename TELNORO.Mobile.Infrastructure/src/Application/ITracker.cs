/*
 * Commits, reverts or checks pending changes, with async forms of commit and revert.
 */
using System.Threading.Tasks;

namespace TELNORO.Mobile.Infrastructure.Application
{
    public interface ITracker
    {
        void Commit();
        Task CommitAsync();
        void Revert();
        Task RevertAsync();
        bool HasChanges();
    }
}
