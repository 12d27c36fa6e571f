// Stand-in for Syncfusion.DocIO.FormatType (Syncfusion.DocIO): the file format that
// WordDocument.Save writes.
namespace Syncfusion.DocIO
{
    public enum FormatType
    {
        Rtf
    }
}
