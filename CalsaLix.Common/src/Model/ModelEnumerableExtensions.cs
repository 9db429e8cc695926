using System.Collections.Generic;
using System.Linq;

namespace CalsaLix.Common.Model
{
    public static class ModelEnumerableExtensions
    {
        /// <summary>
        /// Computes the next id as one more than the largest existing id.
        /// </summary>
        public static int NextId(this IEnumerable<IHasId> source)
        {
            // Null or empty input gives 1. Ids 2, 5 and 3 give 6, so gaps are never filled.
            if (source == null || source.Any() == false)
                return 1;

            return source.Select(item => item.Id).Max() + 1;
        }
    }
}
