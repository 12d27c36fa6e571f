// Stand-in for the PDF reading of Syncfusion.Pdf.Parsing (Syncfusion.Pdf): opens an existing PDF
// through PDFsharp so that its pages can be appended to another document (PdfDocumentBase.Merge).
using System.IO;
using PdfSharp.Pdf.IO;

namespace Syncfusion.Pdf.Parsing
{
    internal static class PdfImporter
    {
        public static PdfSharp.Pdf.PdfDocument Open(Stream stream)
        {
            return PdfReader.Open(stream, PdfDocumentOpenMode.Import);
        }
    }
}
