/*
 * Callback that receives a Progression value when progress is reported.
 */
namespace Replicator
{
    public interface IProgressListener
    {
        void ProgressNotify(Progression progress);
    }
}
