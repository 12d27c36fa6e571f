/*
 * Exception for PDF conversion failures that also stores the failing source in Source.
 */
using System;

namespace Android.Framework.Core.Exception
{
    public class PdfConvertorException : System.Exception
    {
        public PdfConvertorException(String source, String message)
            :base(message)
        {
            Source = source;
        }
    }
}
