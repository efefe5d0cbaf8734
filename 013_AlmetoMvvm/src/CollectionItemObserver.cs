/*
 * Keeps one PropertyObserver for each item of an observable collection and follows the add,
 * remove, replace and reset notifications handled by GenericCollectionObserverBase. The factory
 * comes from the constructor, and the default one makes a plain PropertyObserver for each item.
 * The factory goes through the same setter as later changes, so a change reported by the notifier
 * rebuilds every observer through OnReset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Almeto.Mvvm
{
    public class CollectionItemObserver<TEnumerable, TItem> : GenericCollectionObserverBase<TEnumerable, TItem>, INotifyPropertyChanged
        where TEnumerable : IEnumerable<TItem>, INotifyCollectionChanged
        where TItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by item, so an item that appears twice in the collection makes Dictionary.Add
        /// throw.
        /// </summary>
        private IDictionary<TItem, PropertyObserver<TItem>> observers;

        protected PropertyNotifier PropertyNotifier;

        public CollectionItemObserver(TEnumerable collection, Func<TItem, PropertyObserver<TItem>> observerFactory)
            : base(collection)
        {
            // Created before ObserverFactory is assigned, because assigning it can call OnReset,
            // which uses this map.
            this.observers = new Dictionary<TItem, PropertyObserver<TItem>>();
            PropertyNotifier = new PropertyNotifier(RaisePropertyChanged);
            ObserverFactory = observerFactory;
        }

        /// <summary>
        /// The default observers have no handlers registered here, so callers add their own through
        /// the observer.
        /// </summary>
        public CollectionItemObserver(TEnumerable collection)
            : this(collection, n => new PropertyObserver<TItem>(n))
        {
        }

        private Func<TItem, PropertyObserver<TItem>> _observerFactory;
        public Func<TItem, PropertyObserver<TItem>> ObserverFactory
        {
            get { return _observerFactory; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _observerFactory, value, OnObserverFactoryChanged); }
        }

        protected virtual void OnObserverFactoryChanged(Func<TItem, PropertyObserver<TItem>> oldValue, Func<TItem, PropertyObserver<TItem>> newValue)
        {
            OnReset();
        }

        protected override void OnAdd(IList addedItems, int startIndex)
        {
            foreach (TItem item in addedItems)
            {
                // An item added here gets an observer from whichever factory is current at that
                // moment.
                this.observers.Add(item, ObserverFactory(item));
            }
        }

        protected override void OnRemove(IList removedItems, int startIndex)
        {
            foreach (TItem item in removedItems)
            {
                // Handlers are cleared before the entry is dropped, so the removed item stops
                // calling back.
                this.observers[item].ClearHandlers();
                this.observers.Remove(item);
            }
        }

        protected override void OnReplace(IList oldItems, IList newItems, int startIndex)
        {
            // The old items leave first, so an item replaced by itself is observed again.
            foreach (TItem item in oldItems)
            {
                this.observers[item].ClearHandlers();
                this.observers.Remove(item);
            }
            foreach (TItem item in newItems)
            {
                this.observers.Add(item, ObserverFactory(item));
            }
        }

        /// <summary>
        /// Clears the old observers first, then builds new ones from the current collection. A null
        /// collection leaves the map empty.
        /// </summary>
        protected override void OnReset()
        {
            foreach (var observer in this.observers.Values)
            {
                observer.ClearHandlers();
            }
            this.observers.Clear();
            var collection = GetCollectionOrDefault();
            if (collection != null)
            {
                foreach (TItem item in collection)
                {
                    this.observers.Add(item, ObserverFactory(item));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Detaches the observers but keeps their entries. A later remove or reset clears those
        /// entries.
        /// </summary>
        public void ClearHandlers()
        {
            foreach (var observer in this.observers.Values)
            {
                observer.ClearHandlers();
            }
        }
    }
}
