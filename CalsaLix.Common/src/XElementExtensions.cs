/*
 * LINQ to XML helpers for reading attributes and line information, and for creating an element
 * only when there is a value.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace CalsaLix.Common
{
    public static class XElementExtensions
    {
        public static XElement MaybeToXElement(this object obj, XName name)
        {
            // Null yields null, which an XElement constructor skips as content, so an absent
            // optional value adds no element.
            if (obj == null)
                return null;

            return new XElement(name, obj);
        }

        public static string GetRequiredAttribute(this XElement elem, XName attrName)
        {
            var attr = elem.Attribute(attrName);
            // A missing attribute throws here, while GetOptionalAttribute returns null.
            if (attr == null)
                throw new ArgumentException("Could not find required attribute " + attrName);

            return attr.Value;
        }

        public static string GetOptionalAttribute(this XElement elem, XName attrName)
        {
            var attr = elem.Attribute(attrName);
            if (attr == null)
                return null;

            return attr.Value;
        }

        public static int GetLineNumber(this XElement elem)
        {
            // LineNumber and LinePosition are 0 unless the document was loaded with line info, for
            // example LoadOptions.SetLineInfo.
            var info = (IXmlLineInfo)elem;
            return info.LineNumber;
        }

        public static int GetLinePosition(this XElement elem)
        {
            var info = (IXmlLineInfo)elem;
            return info.LinePosition;
        }

        public static int IdFromRef(this XElement elem, XName attrName)
        {
            // An attribute value "S5" gives 5. A missing attribute fails with
            // NullReferenceException, not the ArgumentException of GetRequiredAttribute.
            return elem.Attribute(attrName).Value.IdFromRef().Value;
        }
    }
}
