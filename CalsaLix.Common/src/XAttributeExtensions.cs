/*
 * Converts between XML attributes and values for enums, booleans and optional attributes.
 */
using System;

using System.Xml.Linq;

namespace CalsaLix.Common
{
    public static class XAttributeExtensions
    {
        /// <summary>
        /// Enum.Parse is case-sensitive here and throws ArgumentException for an unknown name.
        /// </summary>
        public static TEnum ToEnum<TEnum>(this XAttribute attribute)
        {
            return (TEnum)Enum.Parse(typeof(TEnum), attribute.Value);
        }

        /// <summary>
        /// A null result can be passed straight to an XElement constructor, which skips null
        /// content.
        /// </summary>
        public static XAttribute MaybeToAttr(this object value, XName name)
        {
            if (value == null)
                return null;

            return new XAttribute(name, value);
        }

        public static bool ToBool(this XAttribute attr)
        {
            return Convert.ToBoolean(attr.Value);
        }

        /// <summary>
        /// A missing attribute gives defaultValue, which is true unless another value is passed.
        /// </summary>
        public static bool MaybeToBool(this XAttribute attr, bool defaultValue = true)
        {
            if (attr == null)
                return defaultValue;

            return Convert.ToBoolean(attr.Value);
        }
    }
}
