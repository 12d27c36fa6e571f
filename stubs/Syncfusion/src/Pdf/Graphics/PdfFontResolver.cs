// Stand-in for the font handling of Syncfusion.Pdf.Graphics (Syncfusion.Pdf): the fonts that PDF text
// is drawn with.
// PDFsharp 6.2.4 (its Core build, the one for .NET) finds no fonts by itself outside Windows: it
// needs GlobalFontSettings.FontResolver (UseWindowsFontsUnderWindows and UseWindowsFontsUnderWsl2 only
// reach the Windows fonts folder). This resolver answers every family (Calibri and the rest) with the
// Segoe WP fonts that the PDFsharp package itself ships in PdfSharp.WPFonts (FontDataHelper): Segoe WP
// for regular text, Segoe WP Bold for bold, italic simulated. So text needs no font file on the
// machine. Register sets it once, unless another resolver was set first.
using PdfSharp.Fonts;
using PdfSharp.WPFonts;

namespace Syncfusion.Pdf.Graphics
{
    internal class PdfFontResolver : IFontResolver
    {
        private const string Regular = "SegoeWP";
        private const string Bold = "SegoeWPBold";
        private static readonly object gate = new object();

        public static void Register()
        {
            lock (gate)
            {
                if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new PdfFontResolver();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(bold ? Bold : Regular, false, italic);
        }

        public byte[] GetFont(string faceName)
        {
            return faceName == Bold ? FontDataHelper.SegoeWPBold : FontDataHelper.SegoeWP;
        }
    }
}
