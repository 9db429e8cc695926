/*
 * Keeps an observable collection of T that mirrors an observable collection of S by passing items
 * through a factory delegate. The constructor adds a factory result for the items already in the
 * source, then subscribes to the source's CollectionChanged. After that, adds, single moves and
 * removes in the source are replayed here at the same indexes.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CalsaLix.Common
{
    public class FactoryObservableCollection<S, T> : ObservableCollection<T>
    {
        private Func<S, T> _factory;
        private ObservableCollection<T> _source;

        public FactoryObservableCollection(ObservableCollection<S> source, Func<S, T> factory)
        {
            _source = new ObservableCollection<T>();
            _factory = factory;
            // The existing items are added before the handler is attached, so the mirror starts at
            // the same indexes as the source.
            source.Run(src => Add(factory(src)));

            source.CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Inserted items keep the source's indexes. For example, two items added at 3
                    // are created by the factory and placed at 3 and 4.
                    for (int i = 0; i < e.NewItems.Count; ++i)
                        Insert(e.NewStartingIndex + i, _factory((S) e.NewItems[i]));
                    break;

                case NotifyCollectionChangedAction.Move:
                    Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                
                case NotifyCollectionChangedAction.Remove:
                    // Removing at the same start index once per removed item deletes a contiguous
                    // block, because each removal shifts the later items down.
                    for (int i = 0; i < e.OldItems.Count; ++i)
                        RemoveAt(e.OldStartingIndex);
                    break;

                // Replace and Reset from the source are not mirrored and throw here.
                default:
                    throw new NotImplementedException("FactoryObservableCollection does not handle " + e.Action);
            }
        }
    }
}
