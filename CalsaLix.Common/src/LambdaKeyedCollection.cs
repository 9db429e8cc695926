/*
 * A KeyedCollection whose keys come from a delegate and which raises CollectionChanged for each
 * insert, remove, replace and clear. Keyed lookup then works alongside list-style change
 * notification. Each override lets the base class update its list and key dictionary first, then
 * raises the event with the item and index.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CalsaLix.Common
{
    public class LambdaKeyedCollection<TKey, TItem> : KeyedCollection<TKey, TItem>, INotifyCollectionChanged
    {
        public LambdaKeyedCollection(Func<TItem, TKey> getKeyForItem)
        {
            // A null key selector is rejected here rather than on the first insert.
            Guard.ArgumentNull(getKeyForItem, "getKeyForItem");

            _getKeyForItem = getKeyForItem;
        }

        protected override TKey GetKeyForItem(TItem item)
        {
            return _getKeyForItem(item);
        }

        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            // Raised after the base insert, so a duplicate key throws from KeyedCollection before
            // any event is sent.
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            // Clear reports only Reset, without the removed items.
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal because the Remove event needs it and the index no
            // longer holds it afterwards.
            var item = this[index];
            base.RemoveItem(index);
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        protected override void SetItem(int index, TItem item)
        {
            var oldItem = this[index];
            base.SetItem(index, item);
            // The Replace event carries both the new and the old item at the same index.
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void RaiseCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, args);
        }

        private Func<TItem, TKey> _getKeyForItem;
    }
}
