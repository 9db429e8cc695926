/*
 * Implements ILookup over a dictionary from key to list, so elements can be added one at a time
 * after creation. Enumeration yields one grouping per key, built over the live list. Count is the
 * number of distinct keys, not the number of elements.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CalsaLix.Common
{
    public class MutableLookup<TKey, TElement> : ILookup<TKey, TElement>
    {
        private Dictionary<TKey, List<TElement>> _dictionary;

        public MutableLookup()
        {
            _dictionary = new Dictionary<TKey, List<TElement>>();
        }

        /// <summary>
        /// The first element for a key creates its list; duplicate elements are kept.
        /// </summary>
        public void Add(TKey key, TElement element)
        {
            List<TElement> list;
            if (!_dictionary.TryGetValue(key, out list))
            {
                list = new List<TElement>();
                _dictionary.Add(key, list);
            }
            list.Add(element);
        }

        public bool Contains(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        /// <summary>
        /// Unlike a lookup from ToLookup, a missing key throws KeyNotFoundException instead of
        /// giving an empty sequence.
        /// </summary>
        public IEnumerable<TElement> this[TKey key]
        {
            get { return _dictionary[key]; }
        }

        public IEnumerator<IGrouping<TKey, TElement>> GetEnumerator()
        {
            foreach (var grouping in _dictionary)
            {
                yield return new Grouping<TKey, TElement>(grouping.Key, grouping.Value);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            foreach (var grouping in _dictionary)
            {
                yield return new Grouping<TKey, TElement>(grouping.Key, grouping.Value);
            }
        }
    }
}
