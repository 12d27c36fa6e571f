/*
 * Wraps another exception together with arbitrary caller data. The constructor records the full
 * name of the wrapped exception's runtime type, or null when none is passed; ErrorOccured supplies
 * a fixed message that points to the inner exception.
 */
using System;

namespace TELNORO.Common.Utilities.Exception
{
    public class InnerException : System.Exception
    {
        public string InnerClassName { get; }
        public object InnerData { get; }

        public InnerException(object data, string message, System.Exception inner_ex)
            : base(message, inner_ex)
        {
            InnerData = data;
            InnerClassName = inner_ex?.GetType().FullName;
        }

        public static InnerException ErrorOccured(object data, System.Exception inner_ex)
        {
            return new InnerException(data, "An error occurred, please see the inner exception for details.", inner_ex);
        }
    }
}
