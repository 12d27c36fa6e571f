/*
 * Read-only summary of an exception: class name, message, module, section, subject, and a reason
 * with a numeric code.
 */
using System;

namespace TELNORO.Common.Utilities.Exception
{
    public interface IExceptionResult
    {
        string ClassName { get; }
        string Message { get; }
        string Module { get; }
        string Section { get; }
        string Reason { get; }
        int ReasonCode { get; }
        string Subject { get; }
    }
}
