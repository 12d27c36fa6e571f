// Stand-in for Syncfusion.Pdf.PdfDocumentBase (Syncfusion.Pdf): the PDF document behind
// Syncfusion.Pdf.PdfDocument, held as a PDFsharp document. Merge appends the pages of the given PDFs
// to it.
using System.IO;
using Syncfusion.Pdf.Parsing;

namespace Syncfusion.Pdf
{
    public abstract class PdfDocumentBase
    {
        internal PdfSharp.Pdf.PdfDocument Document { get; } = new PdfSharp.Pdf.PdfDocument();

        /// <summary>
        /// Appends every page of each source PDF stream to the destination, in the order given.
        /// </summary>
        public static void Merge(PdfDocumentBase destination, object[] sourceDocuments)
        {
            foreach (Stream source in sourceDocuments)
            {
                using (var imported = PdfImporter.Open(source))
                {
                    foreach (var page in imported.Pages) destination.Document.AddPage(page);
                }
            }
        }
    }
}
