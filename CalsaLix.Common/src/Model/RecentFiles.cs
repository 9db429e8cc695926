/*
 * Holds lists of recent files grouped under string keys.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalsaLix.Common.Model
{
    public class RecentFiles
    {
        public Dictionary<string, ObservableCollection<RecentFile>> Files { get; set; }
    }
}
