/*
 * Defines an exception type whose constructors only forward to TELNOROException, plus two helpers
 * that build but do not throw plain IOExceptions, so callers must throw them and catches filtering
 * on this type miss them.
 */
using System;

namespace TELNORO.Common.Utilities.Exception
{
    public class BASSIOException : TELNOROException
    {
        public BASSIOException() { }
        public BASSIOException(string message) : base(message) { }
        public BASSIOException(string message, System.Exception innerException) : base(message, innerException) { }
        protected BASSIOException(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        /// <summary>
        /// A null extension concatenates as empty, giving "'' is not supported.".
        /// </summary>
        public static System.IO.IOException FileExtensionNotSupported(string extension)
        {
            return new System.IO.IOException("'" + extension + "' is not supported.");
        }
        /// <summary>
        /// The values are not compared here; (2048, 1024) yields "File length limit exceeded. (2048
        /// &gt; 1024)".
        /// </summary>
        public static System.IO.IOException FileLengthLimitExceeded(long length, long max_length)
        {
            return new System.IO.IOException($"File length limit exceeded. ({length} > {max_length})");
        }
    }
}
