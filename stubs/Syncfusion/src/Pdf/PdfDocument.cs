// Stand-in for Syncfusion.Pdf.PdfDocument (Syncfusion.Pdf): a new PDF document, made through
// PDFsharp 6.2.4. DocIORenderer.ConvertToPDF draws into it; PdfDocumentBase.Merge fills it with the
// pages of other PDFs; Save writes it.
using System;
using System.IO;

namespace Syncfusion.Pdf
{
    public class PdfDocument : PdfDocumentBase, IDisposable
    {
        /// <summary>
        /// Writes the PDF to the stream and leaves the stream open.
        /// </summary>
        public void Save(Stream stream)
        {
            Document.Save(stream, false);
        }

        public void Dispose()
        {
            Document.Dispose();
        }
    }
}
