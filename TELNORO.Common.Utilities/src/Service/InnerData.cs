namespace TELNORO.Common.Utilities.Service
{
    /// <summary>
    /// The context data that ExceptionHandler wraps, with the failure, into an InnerException.
    /// </summary>
    public class InnerData
    {
        /// <summary>
        /// Passed as the data of InnerException.ErrorOccured.
        /// </summary>
        public object Value { get; }

        public InnerData(object value)
        {
            Value = value;
        }
    }
}
