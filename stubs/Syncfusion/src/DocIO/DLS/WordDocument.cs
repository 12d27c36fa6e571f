// Stand-in for Syncfusion.DocIO.DLS.WordDocument (Syncfusion.DocIO): a Word document held in memory
// as sections, paragraphs and charts. Save writes it as plain RTF: the page setup of each section and
// the text of each chart (its title, then one line per point: category label, tab, value).
// DocIORenderer.ConvertToPDF draws it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument : IDisposable
    {
        internal List<WSection> Sections { get; } = new List<WSection>();

        public IWSection AddSection()
        {
            var section = new WSection();
            Sections.Add(section);
            return section;
        }

        /// <summary>
        /// Writes the document to the stream in the given format and leaves the stream open.
        /// </summary>
        public void Save(Stream stream, FormatType formatType)
        {
            var rtf = new StringBuilder();
            rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Calibri;}}");
            for (int s = 0; s < Sections.Count; s++)
            {
                var setup = Sections[s].PageSetup;
                if (s > 0) rtf.Append(@"\sect");
                rtf.Append(@"\sectd").Append(Twips(@"\pgwsxn", setup.PageSize.Width)).Append(Twips(@"\pghsxn", setup.PageSize.Height))
                    .Append(Twips(@"\marglsxn", setup.Margins.Left)).Append(Twips(@"\margtsxn", setup.Margins.Top))
                    .Append(Twips(@"\margrsxn", setup.Margins.Right)).Append(Twips(@"\margbsxn", setup.Margins.Bottom));
                foreach (var paragraph in Sections[s].Paragraphs)
                {
                    rtf.Append(@"\pard ");
                    foreach (var chart in paragraph.Charts)
                    {
                        if (!string.IsNullOrEmpty(chart.ChartTitle)) rtf.Append(Escape(chart.ChartTitle)).Append(@"\line ");
                        foreach (var point in chart.GetPoints())
                        {
                            rtf.Append(Escape(point.Label)).Append(@"\tab ").Append(Escape(point.Value.ToString(CultureInfo.InvariantCulture))).Append(@"\line ");
                        }
                    }
                    rtf.Append(@"\par");
                }
            }
            rtf.Append('}');
            byte[] data = Encoding.ASCII.GetBytes(rtf.ToString());
            stream.Write(data, 0, data.Length);
        }

        private static string Twips(string keyword, float points)
        {
            return keyword + ((int)Math.Round(points * 20)).ToString(CultureInfo.InvariantCulture);
        }

        // RTF text is 7-bit: the control characters are escaped and other characters are written
        // as \uN with "?" for readers without Unicode.
        private static string Escape(string text)
        {
            var result = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (c == '\\' || c == '{' || c == '}') result.Append('\\').Append(c);
                else if (c > 127) result.Append(@"\u").Append(((short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                else result.Append(c);
            }
            return result.ToString();
        }

        public void Dispose()
        {
            Sections.Clear();
        }
    }
}
