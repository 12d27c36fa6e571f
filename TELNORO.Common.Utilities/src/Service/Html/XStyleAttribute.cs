/*
 * Builds CSS text. XStyleAttribute joins its XStyle items with semicolons into an inline
 * style="..." attribute. XStyleClass puts that same joined text inside a selector block, and
 * XStyleElement wraps a list of those blocks in a style element.
 */
using System;
using System.Collections.Generic;

namespace TELNORO.Common.Utilities.Service.Html
{
    /// <summary>
    /// 
    /// </summary>
    public class XStyleAttribute : List<XStyle>, IXAttribute
    {
        public string Attribute { get => "style"; }
        /// <summary>
        /// string.Join renders each XStyle through its ToString, so an empty list gives style="".
        /// </summary>
        public string Value { get => string.Join(";", this); }

        public override string ToString()
        {
            return Attribute + "=\"" + Value + "\"";
        }
    }
    /// <summary>
    /// 
    /// </summary>
    public class XStyleClass : XStyleAttribute
    {
        public new string Attribute { get; set; }

        public XStyleClass(string attribute)
        {
            this.Attribute = attribute;
        }

        public override string ToString()
        {
            // Uses the class's own Attribute as the selector, e.g. ".a" with items p and q renders
            // as .a{p;q}.
            return Attribute + "{" + Value + "}";
        }
    }
    /// <summary>
    /// 
    /// </summary>
    public class XStyleElement : List<XStyleClass>, IXElement
    {
        public string Element { get => "style"; }
        public override string ToString()
        {
            return "<" + Element + ">" + string.Join("", this) + "</" + Element + ">";
        }
    }
}
