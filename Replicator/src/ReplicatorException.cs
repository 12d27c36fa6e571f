/*
 * Provides the library's base exception type, mirroring the standard Exception constructors and
 * adding overloads that also take a source string.
 */
using System;
using System.Runtime.Serialization;

#nullable enable
namespace Replicator
{
    public class ReplicatorException : Exception
    {
        public ReplicatorException() { }

        public ReplicatorException(string? message) : base(message) { }

        /// <summary>
        /// Source is assigned after the base constructor runs, replacing the value Exception would
        /// otherwise report for it.
        /// </summary>
        public ReplicatorException(string? message, string? source) : base(message)
        {
            Source = source;
        }

        public ReplicatorException(string? message, Exception? inner_exception) : base(message, inner_exception) { }

        public ReplicatorException(string? message, string? source, Exception? inner_exception) : base(message, inner_exception) 
        {
            Source = source;
        }

        protected ReplicatorException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

}
#nullable disable
