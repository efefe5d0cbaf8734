/*
 * Pairs a collection-change action with the objects a FilteredCollectionObserver should watch for
 * under that action. Both constructors store their arguments unchanged, and the params form passes
 * its array on as the sequence.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Almeto.Mvvm
{
    public class CollectionObserverFilter
    {
        public NotifyCollectionChangedAction Action { get; private set; }
        public IEnumerable Objects { get; private set; }
        public CollectionObserverFilter(NotifyCollectionChangedAction action, params Object[] objs)
            : this(action, (IEnumerable)objs)
        {
        }
        public CollectionObserverFilter(NotifyCollectionChangedAction action, IEnumerable objects)
        {
            Action = action;
            Objects = objects;
        }
    }
}
