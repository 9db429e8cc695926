/*
 * Mirrors an observable collection with a fixed null-object item placed before all source items.
 * Adds, single moves and removes in the source are replayed here one position higher. This code
 * never moves or removes the null object itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CalsaLix.Common
{
    public class ObservableCollectionForNullObjectPattern<T> : ObservableCollection<T> where T : class
    {
        private ObservableCollection<T> _source;

        public ObservableCollectionForNullObjectPattern(ObservableCollection<T> source, T nullObject)
        {
            _source = source;

            // The null object is added first, so source item i lives at index i + 1.
            Add(nullObject);
            this.AddRange(source);

            _source.CollectionChanged += Source_CollectionChanged;
        }
        
        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The offset by +1 is because the null object is always
                    // at 0
                    for (int i = 0; i < e.NewItems.Count; ++i)
                        Insert(e.NewStartingIndex + i + 1, (T)e.NewItems[i]);
                    break;

                case NotifyCollectionChangedAction.Move:
                    // Moving source item 2 to 0 moves this collection's item 3 to 1.
                    Move(e.OldStartingIndex + 1, e.NewStartingIndex + 1);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; ++i)
                        RemoveAt(e.OldStartingIndex + 1); // +1 to account for null item at 0
                    break;

                default:
                    // Replace and Reset from the source throw.
                    throw new NotImplementedException("ObservableCollectionWithNull does not handle " + e.Action);
            }
        }
    }
}
