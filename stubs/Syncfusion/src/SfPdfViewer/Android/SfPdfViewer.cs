// Stand-in for Syncfusion.SfPdfViewer.Android.SfPdfViewer (Syncfusion SfPdfViewer for
// Xamarin.Android): a PDF viewer view. LoadDocument reads the PDF through PDFsharp and keeps the size
// of each page; nothing is rendered, so ExportAsImage gives a blank white PNG of the page's size (in
// points, times the scale factor), in a stream at its start.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Android.Content;
using Android.Widget;
using Syncfusion.Pdf.Parsing;

namespace Syncfusion.SfPdfViewer.Android
{
    public class SfPdfViewer : FrameLayout
    {
        readonly List<(double Width, double Height)> _pageSizes = new List<(double Width, double Height)>();

        public SfPdfViewer(Context context) : base(context)
        {
        }

        public void LoadDocument(Stream stream)
        {
            _pageSizes.Clear();
            using (var document = PdfImporter.Open(stream))
            {
                foreach (var page in document.Pages)
                {
                    _pageSizes.Add((page.Width.Point, page.Height.Point));
                }
            }
        }

        /// <summary>
        /// The page at the index (from 0) as a PNG image; throws ArgumentOutOfRangeException for a
        /// page the document does not have.
        /// </summary>
        public Stream ExportAsImage(int pageIndex, float scaleFactor)
        {
            var size = _pageSizes[pageIndex];
            int width = Math.Max(1, (int)Math.Round(size.Width * scaleFactor));
            int height = Math.Max(1, (int)Math.Round(size.Height * scaleFactor));
            var output = new MemoryStream();
            WriteBlankPng(output, width, height);
            output.Position = 0;
            return output;
        }

        /// <summary>
        /// A white 8-bit RGB PNG of the given size.
        /// </summary>
        static void WriteBlankPng(Stream output, int width, int height)
        {
            output.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(output, "IHDR", header);
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int i = 1; i < row.Length; i++)
                {
                    row[i] = 0xFF;
                }
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row);
                }
            }
            WriteChunk(output, "IDAT", pixels.ToArray());
            WriteChunk(output, "IEND", new byte[0]);
        }

        static void WriteChunk(Stream output, string type, byte[] data)
        {
            var chunk = new byte[12 + data.Length];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(chunk, 8 + data.Length, (int)~crc);
            output.Write(chunk);
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
