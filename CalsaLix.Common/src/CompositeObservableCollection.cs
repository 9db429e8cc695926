/*
 * Presents several observable collections as one flat, ordered list that stays in step with them.
 * The constructor copies each source's items in argument order and subscribes to its changes. Each
 * change is then replayed here at the matching position, which is found by adding up the counts of
 * the sources that come before the sender.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CalsaLix.Common
{
    public class CompositeObservableCollection<T> : ObservableCollection<T>
    {
        ObservableCollection<T>[] _collections;
        public CompositeObservableCollection(params ObservableCollection<T>[] collections)
        {
            _collections = collections;

            foreach (var collection in _collections)
            {
                this.AddRange(collection);
                collection.CollectionChanged += new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            }
        }

        /// <summary>
        /// Example: with sources of 3 and 2 items, an item added at index 1 of the second source is
        /// inserted here at 3 + 1 = 4.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int baseIndex = 0;
            for (int i = 0; i < _collections.Length; i++)
            {
                if (ReferenceEquals(sender, _collections[i]))
                    break;
                baseIndex += _collections[i].Count;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    baseIndex += e.NewStartingIndex;
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        this.Insert(baseIndex + i, (T)e.NewItems[i]);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    Move(baseIndex + e.OldStartingIndex, baseIndex + e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    baseIndex += e.OldStartingIndex;
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        // The same index is removed each time, because every removal shifts the
                        // following items down into it.
                        this.RemoveAt(baseIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    throw new NotImplementedException(e.Action.ToString());
            }
        }
    }
}
