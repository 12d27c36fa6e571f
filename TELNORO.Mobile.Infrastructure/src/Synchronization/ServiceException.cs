using TELNORO.Common.Utilities.Exception;

namespace TELNORO.Mobile.Infrastructure.Synchronization
{
    /// <summary>
    /// The service answered, but is not the one this database synchronizes with.
    /// </summary>
    public class ServiceException : TELNOROException
    {
        public ServiceException(string message)
            : base(message)
        {
        }
    }
}
