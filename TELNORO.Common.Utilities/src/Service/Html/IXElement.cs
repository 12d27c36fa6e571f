/*
 * Exposes one read-only string naming an HTML element.
 */
namespace TELNORO.Common.Utilities.Service.Html
{
    public interface IXElement
    {
        string Element { get; }
    }
}
