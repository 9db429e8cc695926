/*
 * Argument checks that throw ArgumentNullException carrying the parameter name.
 */
using System;

namespace CalsaLix.Common
{
    public static class Guard
    {
        public static void ArgumentNull(object arg, string name)
        {
            if (arg == null)
                throw new ArgumentNullException(name);
        }

        /// <summary>
        /// An empty string is also reported as ArgumentNullException, not ArgumentException.
        /// </summary>
        public static void ArgumentNullOrEmpty(string arg, string name)
        {
            if (string.IsNullOrEmpty(arg))
                throw new ArgumentNullException(name);
        }
    }
}
