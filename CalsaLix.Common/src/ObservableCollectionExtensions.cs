/*
 * Adds items one by one in order, so the collection raises a separate CollectionChanged event for
 * each item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalsaLix.Common
{
    public static class ObservableCollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> toAdd)
        {
            foreach (var item in toAdd)
            {
                collection.Add(item);
            }
        }
    }
}
