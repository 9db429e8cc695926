using System.Collections.Generic;
using System.Linq;
using CalsaLix.Common;
using CalsaLix.Common.Model;

namespace SnipeReader.Model
{
    public static class SectionExtensions
    {
        /// <summary>
        /// Returns the target section if found, or null if no such section exists
        /// </summary>
        public static ReaderSection FindById(this IEnumerable<ReaderSection> sections, int id)
        {
            return sections.FirstOrDefault(sec => sec.Id == id);
        }
    }
}
