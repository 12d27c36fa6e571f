// Stand-in for Syncfusion.DocIORenderer.DocIORenderer (Syncfusion.DocIORenderer): turns a Word
// document into a PDF through PDFsharp 6.2.4. Each section becomes one page of its PageSetup.PageSize
// (points); its charts are drawn one under another from the top-left margin, each in its own size.
// A pie chart is drawn from its first series: the title (when not empty) at the top in its font, the
// slices clockwise from twelve o'clock in proportion to the values and in the point colours, each
// data label inside its slice (the percentage when IsPercentage, after a colour key when IsLegendKey,
// in the label's size, weight and colour), the legend (colour key and category label of each point)
// at the right unless it was deleted, and a border round the chart area unless its pattern is None.
// Text uses the fonts of Syncfusion.Pdf.Graphics.PdfFontResolver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PdfSharp.Drawing;
using Syncfusion.DocIO.DLS;
using Syncfusion.OfficeChart;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.DocIORenderer
{
    public class DocIORenderer : IDisposable
    {
        private const string LabelFontName = "Calibri";
        private const double Padding = 10;

        public PdfDocument ConvertToPDF(WordDocument document)
        {
            PdfFontResolver.Register();
            var pdf = new PdfDocument();
            foreach (var section in document.Sections)
            {
                var page = pdf.Document.AddPage();
                page.Width = XUnit.FromPoint(section.PageSetup.PageSize.Width);
                page.Height = XUnit.FromPoint(section.PageSetup.PageSize.Height);
                using (var gfx = XGraphics.FromPdfPage(page))
                {
                    double top = section.PageSetup.Margins.Top;
                    foreach (var paragraph in section.Paragraphs)
                    {
                        foreach (var chart in paragraph.Charts)
                        {
                            DrawChart(gfx, chart, new XRect(section.PageSetup.Margins.Left, top, chart.Width, chart.Height));
                            top += chart.Height;
                        }
                    }
                }
            }
            return pdf;
        }

        private static void DrawChart(XGraphics gfx, WChart chart, XRect bounds)
        {
            if (chart.ChartArea.Border.LinePattern != OfficeChartLinePattern.None) gfx.DrawRectangle(new XPen(XColors.Gray, 0.75), bounds);

            var plot = new XRect(bounds.X + Padding, bounds.Y + Padding, bounds.Width - 2 * Padding, bounds.Height - 2 * Padding);
            if (!string.IsNullOrEmpty(chart.ChartTitle))
            {
                var font = new XFont(chart.ChartTitleArea.FontName, chart.ChartTitleArea.Size);
                var height = gfx.MeasureString(chart.ChartTitle, font).Height;
                gfx.DrawString(chart.ChartTitle, font, XBrushes.Black, new XRect(plot.X, plot.Y, plot.Width, height), XStringFormats.TopCenter);
                plot = new XRect(plot.X, plot.Y + height + Padding, plot.Width, plot.Height - height - Padding);
            }

            var points = chart.GetPoints();
            if (!chart.Legend.IsDeleted && points.Count > 0)
            {
                var font = new XFont(LabelFontName, 10);
                double line = gfx.MeasureString("X", font).Height;
                double key = line * 0.7;
                double width = key + Padding / 2 + points.Max(p => gfx.MeasureString(p.Label, font).Width);
                double y = plot.Y + (plot.Height - line * points.Count) / 2;
                double x = plot.Right - width;
                foreach (var point in points)
                {
                    gfx.DrawRectangle(new XSolidBrush(ToXColor(point.Color)), x, y + (line - key) / 2, key, key);
                    gfx.DrawString(point.Label, font, XBrushes.Black, new XRect(x + key + Padding / 2, y, width - key - Padding / 2, line), XStringFormats.CenterLeft);
                    y += line;
                }
                plot = new XRect(plot.X, plot.Y, plot.Width - width - Padding, plot.Height);
            }

            if (chart.ChartType == OfficeChartType.Pie) DrawPie(gfx, chart, points, plot);
        }

        private static void DrawPie(XGraphics gfx, WChart chart, List<ChartPoint> points, XRect plot)
        {
            double total = points.Where(p => p.Value > 0).Sum(p => p.Value);
            if (total <= 0) return;
            double diameter = Math.Min(plot.Width, plot.Height);
            var pie = new XRect(plot.X + (plot.Width - diameter) / 2, plot.Y + (plot.Height - diameter) / 2, diameter, diameter);
            var separator = new XPen(XColors.White, 1);

            // The slices first and then the labels, so that no slice covers a label.
            var slices = new List<(ChartPoint Point, double Start, double Sweep)>();
            double start = -90;
            foreach (var point in points.Where(p => p.Value > 0))
            {
                double sweep = point.Value / total * 360;
                var brush = new XSolidBrush(ToXColor(point.Color));
                if (sweep >= 360) gfx.DrawEllipse(brush, pie);
                else gfx.DrawPie(separator, brush, pie, start, sweep);
                slices.Add((point, start, sweep));
                start += sweep;
            }

            var labels = chart.Series[0].DataPoints.DefaultDataPoint.DataLabels;
            if (!labels.IsPercentage) return;
            var font = new XFont(LabelFontName, labels.Size, labels.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
            var textBrush = new XSolidBrush(ToXColor(labels.RGBColor));
            foreach (var (point, sliceStart, sweep) in slices)
            {
                string text = Math.Round(point.Value / total * 100).ToString(CultureInfo.InvariantCulture) + "%";
                // Inside: the label is centred two thirds of the way out along the middle of its
                // slice (at the centre of a full circle).
                double angle = (sliceStart + sweep / 2) * Math.PI / 180;
                double radius = sweep >= 360 ? 0 : diameter / 2 * 2 / 3;
                var centre = new XPoint(pie.X + diameter / 2 + radius * Math.Cos(angle), pie.Y + diameter / 2 + radius * Math.Sin(angle));
                var size = gfx.MeasureString(text, font);
                double key = labels.IsLegendKey ? size.Height * 0.5 : 0;
                double gap = labels.IsLegendKey ? key / 2 : 0;
                double left = centre.X - (key + gap + size.Width) / 2;
                if (labels.IsLegendKey)
                {
                    gfx.DrawRectangle(new XPen(ToXColor(labels.RGBColor), 0.75), new XSolidBrush(ToXColor(point.Color)), left, centre.Y - key / 2, key, key);
                }
                gfx.DrawString(text, font, textBrush, new XRect(left + key + gap, centre.Y - size.Height / 2, size.Width, size.Height), XStringFormats.Center);
            }
        }

        private static XColor ToXColor(Syncfusion.Drawing.Color color)
        {
            return XColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        public void Dispose()
        {
        }
    }
}
