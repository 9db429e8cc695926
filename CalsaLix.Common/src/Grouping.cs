/*
 * Holds an IGrouping, a key paired with a fixed set of elements.
 */
using System.Collections.Generic;
using System.Linq;

namespace CalsaLix.Common
{
    class Grouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        public Grouping(TKey key, IEnumerable<TElement> elements)
        {
            _key = key;
            // ToArray takes a snapshot at construction, so later changes to the source sequence
            // are not seen and enumeration can be repeated.
            _elements = elements.ToArray();
        }

        public TKey Key
        { get { return _key; } }

        public IEnumerator<TElement> GetEnumerator()
        {
            return _elements.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _elements.GetEnumerator();
        }

        private TKey _key;
        private IEnumerable<TElement> _elements;
    }
}
