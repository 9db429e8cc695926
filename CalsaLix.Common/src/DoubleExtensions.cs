using System;

namespace CalsaLix.Common
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Limits the value to the range from min to max, both included.
        /// </summary>
        public static double Clamp(this double value, double min, double max)
        {
            return Math.Clamp(value, min, max);
        }
    }
}
