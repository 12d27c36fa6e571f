/*
 * Holds one HTML attribute as a name and value and renders it as name="value", or as the bare
 * value when no name is set.
 */
using System;

namespace TELNORO.Common.Utilities.Service.Html
{
    /// <summary>
    /// 
    /// </summary>
    public class XAttribute : IXAttribute
    {
        public string Attribute { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// This form leaves Attribute null, so ToString returns only the value.
        /// </summary>
        public XAttribute(string value) : this(null, value) { }
        public XAttribute(string attribute, string value)
        {
            this.Attribute = attribute;
            this.Value = value;
        }

        public override string ToString()
        {
            if (Attribute != null)
            {
                // The value is inserted unchanged, e.g. ("class", "a b") gives class="a b".
                return Attribute + "=\"" + Value + "\"";
            }
            else
            {
                return Value;
            }
        }
    }
}
