using System;
using System.Collections.Generic;
using System.Linq;

namespace TELNORO.Common.Utilities.Service.Html
{
    /// <summary>
    /// 
    /// </summary>
    public class XElement : List<IXElement>, IXElement
    {
        /// <summary>
        /// 
        /// </summary>
        public string Element { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public List<IXAttribute> Attribute { get; } = new List<IXAttribute>();
        /// <summary>
        /// 
        /// </summary>
        /// <param name="element"></param>
        public XElement(string element)
        {
            this.Element = element;
        }

        public void Add(IXAttribute attribute)
        {
            Attribute.Add(attribute);
        }

        public override string ToString()
        {
            // Children are joined with nothing between them, each by its own ToString.
            int attribute_count = Attribute?.Count ?? 0;
            var child = string.Join("", this);

            if (attribute_count == 0 && Count != 0) // The case of having child
            {
                return "<" + Element + ">" + child + "</" + Element + ">";
            }
            else if (Element?.ToLower() != "div" && Element?.ToLower() != "span" && attribute_count == 0 && Count == 0)
            {
                // The case of having neither attribute nor child
                return "<" + Element + " />";
            }
            else
            {
                // The case of having child and attribute <or> having attribute only
                var attributes = string.Join(" ", Attribute);
                if (Element?.ToLower() == "div" || Element?.ToLower() == "span" || Count != 0)
                {
                    return "<" + Element + " " + attributes + ">" + child + "</" + Element + ">";
                }
                else
                {
                    return "<" + Element + " " + attributes + " />";
                }
            }
        }
    }
    /// <summary>
    /// 
    /// </summary>
    public class XElementValue : List<IXAttribute>, IXElement
    {
        /// <summary>
        /// 
        /// </summary>
        public string Element { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public XElementValue(string element, string value)
        {
            this.Element = element;
            this.Value = value;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The case of having no attribute
            if (Count == 0)
            {
                return "<" + Element + ">" + Value + "</" + Element + ">";
            }
            // The case of having attributes
            else
            {
                // Attributes are separated by single spaces; with none, no space is written after
                // the tag name.
                var attributes = string.Join(" ", this);
                return "<" + Element + " " + attributes + ">" + Value + "</" + Element + ">";
            }
        }
    }
}
