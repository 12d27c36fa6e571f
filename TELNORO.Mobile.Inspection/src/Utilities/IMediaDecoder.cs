/*
 * Declares media operations: reading image and video sizes, taking a video frame as a disposable
 * handle, then saving pixels or writing a file from that handle, converting a PDF stream to a
 * string result, and converting an HTML file to PDF output.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;


namespace TELNORO.Mobile.Inspection.Utilities
{
    public interface IMediaDecoder
    {
        Size GetImageResolution(string path);
        Size GetVideoResolution(string path);
        IDisposable GetVideoFrame(String path, Single multiplier);
        void SaveImage(IDisposable source, Int32[] pixel, String[] destination);
        void CreateFile(IDisposable source, String path);
        Task<String> PdfToImageAsync(Stream stream);
        Task HtmlToPdfFromFileAsync(Int32 width, Int32 height, String file, String output);
    }
}
