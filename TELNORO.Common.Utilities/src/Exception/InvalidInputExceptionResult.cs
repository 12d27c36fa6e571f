/*
 * Settable implementation of IExceptionResult that InvalidInputException.GetResult fills through
 * an object initializer. It adds a Source property that the interface does not declare.
 */
using System;

namespace TELNORO.Common.Utilities.Exception
{
    public class InvalidInputExceptionResult : IExceptionResult
    {
        public string ClassName { get; set; }
        public string Message { get; set; }
        public string Module { get; set; }
        public string Section { get; set; }
        public string Reason { get; set; }
        public int ReasonCode { get; set; }
        public string Subject { get; set; }
        public string Source { get; set; }

        public InvalidInputExceptionResult() { }
    }
}
