// Stand-in for Syncfusion.DocIO.DLS.IWSection / WSection (Syncfusion.DocIO): a section of a Word
// document, with its page setup and its paragraphs in order.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public interface IWSection
    {
        WPageSetup PageSetup { get; }
        WParagraph AddParagraph();
    }

    public class WSection : IWSection
    {
        internal List<WParagraph> Paragraphs { get; } = new List<WParagraph>();

        public WPageSetup PageSetup { get; } = new WPageSetup();

        public WParagraph AddParagraph()
        {
            var paragraph = new WParagraph();
            Paragraphs.Add(paragraph);
            return paragraph;
        }
    }
}
