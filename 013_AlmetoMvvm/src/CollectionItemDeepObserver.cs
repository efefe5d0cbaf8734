/*
 * Keeps one DeepPropertyObserver for each item of an observable collection and follows the add,
 * remove, replace and reset notifications handled by GenericCollectionObserverBase. Observers are
 * created by ObserverFactory, which is not set in the constructor. It must be assigned before
 * items are added, because OnAdd and OnReset call it. Assigning a new factory rebuilds every
 * observer through OnReset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Almeto.Mvvm
{
    public class CollectionItemDeepObserver<TEnumerable, TItem> : GenericCollectionObserverBase<TEnumerable, TItem>, INotifyPropertyChanged
        where TEnumerable : IEnumerable<TItem>, INotifyCollectionChanged
        where TItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by item, so an item that appears twice in the collection makes Dictionary.Add
        /// throw.
        /// </summary>
        private readonly IDictionary<TItem, DeepPropertyObserver> _observers;

        protected readonly PropertyNotifier PropertyNotifier;

        public CollectionItemDeepObserver(TEnumerable collection)
            : base(collection)
        {
            _observers = new Dictionary<TItem, DeepPropertyObserver>();
            PropertyNotifier = new PropertyNotifier(RaisePropertyChanged);
        }

        private Func<TItem, DeepPropertyObserver> _observerFactory;
        public Func<TItem, DeepPropertyObserver> ObserverFactory
        {
            get { return _observerFactory; }
            set { PropertyNotifier.SetAndRaiseIfNecessary(ref _observerFactory, value, OnObserverFactoryChanged); }
        }

        protected virtual void OnObserverFactoryChanged(Func<TItem, DeepPropertyObserver> oldValue, Func<TItem, DeepPropertyObserver> newValue)
        {
            OnReset();
        }

        protected override void OnAdd(IList addedItems, int startIndex)
        {
            foreach (TItem item in addedItems)
            {
                // A removed item's observer is dropped in OnRemove, so the same item can be added
                // again later without a key clash.
                _observers.Add(item, ObserverFactory(item));
            }
        }

        protected override void OnRemove(IList removedItems, int startIndex)
        {
            foreach (TItem item in removedItems)
            {
                // Handlers are cleared before the entry is dropped, so the removed item stops
                // calling back into its observer.
                _observers[item].ClearHandlers();
                _observers.Remove(item);
            }
        }

        protected override void OnReplace(IList oldItems, IList newItems, int startIndex)
        {
            // The old items leave first, so an item replaced by itself is observed again.
            foreach (TItem item in oldItems)
            {
                _observers[item].ClearHandlers();
                _observers.Remove(item);
            }
            foreach (TItem item in newItems)
            {
                _observers.Add(item, ObserverFactory(item));
            }
        }

        /// <summary>
        /// Clears the old observers first, then builds new ones from the current collection. A null
        /// collection leaves the map empty.
        /// </summary>
        protected override void OnReset()
        {
            foreach (var observer in _observers.Values)
            {
                observer.ClearHandlers();
            }
            _observers.Clear();
            var collection = GetCollectionOrDefault();
            if (collection != null)
            {
                foreach (TItem item in collection)
                {
                    _observers.Add(item, ObserverFactory(item));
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
            foreach (var observer in _observers.Values)
            {
                observer.ClearHandlers();
            }
        }
    }
}
