using System;

namespace TELNORO.Common.Utilities.Service
{
    public class DataFilterEventArgs : EventArgs
    {
        /// <summary>
        /// The value the filter was invoked with, as given (a search text, for example).
        /// </summary>
        public object Constraint { get; }

        /// <summary>
        /// What OnPerformFilter returned; null while the filter is being performed.
        /// </summary>
        public object Result { get; }

        public DataFilterEventArgs(object constraint)
        {
            Constraint = constraint;
        }

        public DataFilterEventArgs(object constraint, object result)
        {
            Constraint = constraint;
            Result = result;
        }
    }
}
