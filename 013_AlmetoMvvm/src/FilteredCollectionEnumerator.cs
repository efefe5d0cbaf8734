/*
 * Enumerates the items of a list in the order given by a separate sequence of indexes, so the list
 * is never copied or reordered. MoveNext and Reset only advance or rewind the index enumerator.
 * Current reads the list at the current index, so that index must be valid for the list when
 * Current is read.
 */
using System.Collections.Generic;

namespace Almeto.Mvvm
{
    internal class FilteredCollectionEnumerator<TItem> : IEnumerator<TItem>
    {
        IEnumerator<int> _indexEnumerator;
        IList<TItem> _rawList;
        public FilteredCollectionEnumerator(IList<TItem> rawList, IEnumerable<int> indexes)
        {
            _indexEnumerator = indexes.GetEnumerator();
            _rawList = rawList;
        }
        public TItem Current
        {
            get { return _rawList[_indexEnumerator.Current]; }
        }
        public void Dispose()
        {
            _indexEnumerator.Dispose();
            _rawList = null;
        }
        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }
        public bool MoveNext()
        {
            return _indexEnumerator.MoveNext();
        }
        public void Reset()
        {
            _indexEnumerator.Reset();
        }
    }
}
