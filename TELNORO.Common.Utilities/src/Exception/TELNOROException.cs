using System;

namespace TELNORO.Common.Utilities.Exception
{
    [Obsolete("Please use BNException")]
    public class TELNOROException : System.Exception
    {
        public TELNOROException() { }
        public TELNOROException(string message) : base(message) { }
        public TELNOROException(string message, System.Exception innerException) : base(message, innerException) { }
        protected TELNOROException(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        public static System.ArgumentNullException ArgumentNull(string parameter_name)
        {
            return new ArgumentNullException(parameter_name);
        }

        /// <summary>
        /// These helpers return rather than throw, so the caller must throw the result. It is a
        /// standard exception, so catch blocks filtering on TELNOROException never see it.
        /// </summary>
        public static System.ArgumentOutOfRangeException ArgumentOutOfLength(string parameter_name, object value, int max_length)
        {
            return new ArgumentOutOfRangeException(parameter_name, value, $"'{parameter_name}' is out of length. (Max: {max_length})");
        }
    }
}
