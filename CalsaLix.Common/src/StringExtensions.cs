/*
 * String helpers for regex matching, membership tests, formatting, converting between ids and
 * prefixed references, and creating a Uri only from a non-null string.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace CalsaLix.Common
{
    public static class StringExtensions
    {
        public static bool Matches(this string input, string pattern)
        {
            // The pattern is a regular expression and matches anywhere in the input unless it is
            // anchored.
            var regex = new Regex(pattern);
            return regex.IsMatch(input);
        }

        public static bool IsOneOf(this string input, params string[] options)
        {
            // Enumerable.Contains compares strings exactly and case-sensitively.
            return options.Contains(input);
        }

        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static int? IdFromRef(this string attrRef)
        {
            if (attrRef == null)
                return null;

            // Drops the first character and converts the rest, so "S12" gives 12. A non-numeric
            // remainder throws FormatException, and an empty string throws from Substring.
            return Convert.ToInt32(attrRef.Substring(1));
        }

        public static string RefFromId(this int id, string prefix)
        {
            // Reverses IdFromRef for a one-character prefix: 12 with "S" gives "S12".
            return prefix + id;
        }

        public static string RefFromId(this int? id, string prefix)
        {
            if (id.HasValue)
                return prefix + id;

            return null;
        }

        public static Uri MaybeToUri(this string source, UriKind uriKind = UriKind.Absolute)
        {
            // Null passes through as null. Any other string must be a valid URI of uriKind, or the
            // Uri constructor throws.
            if (source == null)
                return null;

            return new Uri(source, uriKind);
        }
    }
}
