/*
 * Holds one style name and value pair as an IXAttribute.
 */
namespace TELNORO.Common.Utilities.Service.Html;
public class XStyle : IXAttribute
{
    public string Attribute { get; set; }
    public string Value { get; set; }
    public XStyle(string attribute, string value)
    {
        Attribute = attribute;
        Value = value;
    }
    public override string ToString()
    {
        // For example, ("color", "red") yields "color:red", with no spaces or semicolon added; a
        // null part becomes empty text.
        return Attribute + ":" + Value;
    }
}
