/*
 * Forwards a collection's change notifications, received through WPF's weak event manager, to
 * virtual per-action hooks that subclasses override. The collection is held only through a weak
 * reference and the observer subscribes as a weak listener, so the subscription keeps neither
 * object alive. SetCollection swaps the watched source: it unregisters from the old collection,
 * registers with the new one and then calls OnCollectionChanged with both. ReceiveWeakEvent
 * dispatches each change by its action, and Dispose unregisters from whichever collection is still
 * alive.
 */
using System.Collections.Specialized;
using System.Collections;
using System.Windows;
using System;

namespace Almeto.Mvvm
{
    public class CollectionObserverBase : IWeakEventListener, IDisposable
    {
        /// <summary>
        /// Leaves CollectionRef null, so nothing is observed until SetCollection is called.
        /// </summary>
        protected CollectionObserverBase()
        {
        }

        public CollectionObserverBase(INotifyCollectionChanged collection)
        {
            // Only a weak reference is kept, so the observed collection can be collected while
            // this observer still exists.
            this.CollectionRef = new WeakReference<INotifyCollectionChanged>(collection);
            CollectionChangedEventManager.AddListener(collection, this);
        }

        public WeakReference<INotifyCollectionChanged> CollectionRef { get; private set; }

        public INotifyCollectionChanged GetCollectionOrDefault()
        {
            INotifyCollectionChanged collection;
            // Returns null in two cases: no collection was ever set, or the collection has since
            // been collected.
            if ((CollectionRef != null) && CollectionRef.TryGetTarget(out collection))
            {
                return collection;
            }

            return null;
        }

        public void SetCollection(INotifyCollectionChanged collection)
        {
            // The old collection is read before CollectionRef is replaced so that its listener can
            // be removed; if it has already been collected, there is nothing left to unregister.
            var oldCollection = GetCollectionOrDefault();

            if (oldCollection != null)
            {
                CollectionChangedEventManager.RemoveListener(oldCollection, this);
            }

            if (collection != null)
            {
                CollectionRef = new WeakReference<INotifyCollectionChanged>(collection);
                CollectionChangedEventManager.AddListener(collection, this);
            }
            else
            {
                CollectionRef = null;
            }

            // Runs in every case, even when the new collection is null or is the same as the old
            // one. oldCollection is null when nothing was set or it had been collected.
            OnCollectionChanged(oldCollection, collection);
        }

        public bool IsAlive => GetCollectionOrDefault() != null;

        protected virtual void OnAdd(IList addedItems, int startIndex)
        {
        }

        protected virtual void OnMove(IList movedItems, int oldStartIndex, int newStartIndex)
        {
        }

        protected virtual void OnRemove(IList removedItems, int startIndex)
        {
        }

        protected virtual void OnReplace(IList oldItems, IList newItems, int startIndex)
        {
        }

        protected virtual void OnReset()
        {
        }

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Returning false tells the calling manager that an event of another kind was not
            // handled here.
            if (managerType == typeof(CollectionChangedEventManager))
            {
                // The collection-changed manager delivers NotifyCollectionChangedEventArgs, so a
                // direct cast is used.
                var collectionChangedArgs = (NotifyCollectionChangedEventArgs)e;

                switch (collectionChangedArgs.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        OnAdd(collectionChangedArgs.NewItems, collectionChangedArgs.NewStartingIndex);
                        break;

                    case NotifyCollectionChangedAction.Move:
                        // The moved items come from NewItems. The two starting indexes give where
                        // the block was and where it now stands.
                        OnMove(collectionChangedArgs.NewItems, collectionChangedArgs.OldStartingIndex, collectionChangedArgs.NewStartingIndex);
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        OnRemove(collectionChangedArgs.OldItems, collectionChangedArgs.OldStartingIndex);
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        // Only NewStartingIndex is passed on, as the position where the old items
                        // were swapped for the new ones.
                        OnReplace(collectionChangedArgs.OldItems, collectionChangedArgs.NewItems, collectionChangedArgs.NewStartingIndex);
                        break;

                    case NotifyCollectionChangedAction.Reset:
                        OnReset();
                        break;
                }

                // Returns true for every event from this manager, including an action the switch
                // does not match.
                return true;
            }

            return false;
        }

        public void Dispose()
        {
            // Only unregisters the listener. CollectionRef keeps its value, so
            // GetCollectionOrDefault and IsAlive still report the collection afterwards.
            var collection = GetCollectionOrDefault();
            if (collection != null)
            {
                CollectionChangedEventManager.RemoveListener(collection, this);
            }
        }

        /// <summary>
        /// Runs at the end of SetCollection, after the listeners have been moved, so a subclass can
        /// rebuild its state from newCollection.
        /// </summary>
        protected virtual void OnCollectionChanged(INotifyCollectionChanged oldCollection, INotifyCollectionChanged newCollection)
        {
        }
    }
}
