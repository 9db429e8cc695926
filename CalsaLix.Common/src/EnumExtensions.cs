/*
 * Parses a string into enum type T with case-sensitive Enum.Parse; an unknown name or a non-enum T
 * throws ArgumentException.
 */
using System;
using System.Windows;
using CalsaLix.Common.Properties;
using System.Reflection.Emit;
using CalsaLix.Common.Model;

namespace CalsaLix.Common
{
    public static class EnumExtensions
    {
        public static T ToEnum<T>(this string toParse)
        {
            return (T)Enum.Parse(typeof(T), toParse);
        }
    }
}
