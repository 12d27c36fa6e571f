/*
 * A plain data carrier filled by BNException.GetResult; UtilException.ToException reads it back
 * but ignores ClassName.
 */
using System;

namespace TELNORO.Common.Utilities.Exception
{
    public class ExceptionResult : IExceptionResult
    {
        public string ClassName { get; set; }

        public string Message { get; set; }

        public string Module { get; set; }

        public string Section { get; set; }

        public string Reason { get; set; }

        public int ReasonCode { get; set; }

        public string Subject { get; set; }
    }
}
