/*
 * Narrows the untyped collection from CollectionObserverBase to the generic collection type the
 * observer was built with. GetCollectionOrDefault hides the base method: it returns the default of
 * TEnumerable when the base gives null, and otherwise casts the base result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Almeto.Mvvm
{
    public class GenericCollectionObserverBase<TEnumerable, TItem> : CollectionObserverBase
        where TEnumerable : IEnumerable<TItem>, INotifyCollectionChanged
    {
        public GenericCollectionObserverBase(TEnumerable collection) : base(collection)
        {
        }
        public new TEnumerable GetCollectionOrDefault()
        {
            var collection = base.GetCollectionOrDefault();
            if (collection == null)
            {
                return default(TEnumerable);
            }
            return (TEnumerable)collection;
        }
    }
}
