/*
 * Callbacks that receive a Transmission for download and upload notifications.
 */
namespace Replicator
{
    public interface ITransferListener
    {
        void DownloadNotify(Transmission transmission);
        void UploadNotify(Transmission transmission);
    }
}
