/*
 * Read-only pair of an HTML attribute name and its string value.
 */
using System;

namespace TELNORO.Common.Utilities.Service.Html
{
    public interface IXAttribute
    {
        string Attribute { get; }
        string Value { get; }
    }
}
