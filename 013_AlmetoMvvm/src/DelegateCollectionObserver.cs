/*
 * Turns the virtual hooks of CollectionObserverBase into settable delegates, so a caller can
 * handle collection changes without subclassing. Each override invokes its delegate only when one
 * is set, so a change of a kind with no delegate is ignored. Delegates can be assigned or replaced
 * at any time and take effect from the next notification.
 */
using System.Collections;
using System.Collections.Specialized;
using System;

namespace Almeto.Mvvm
{
    public class DelegateCollectionObserver : CollectionObserverBase
    {
        public DelegateCollectionObserver(INotifyCollectionChanged collection) : base(collection)
        {
        }

        /// <summary>
        /// Observes nothing until SetCollection is called, which is how CollectionSynchronizer uses
        /// it.
        /// </summary>
        public DelegateCollectionObserver()
        {
        }

        protected override void OnAdd(IList addedItems, int startIndex)
        {
            OnAddAction?.Invoke(addedItems, startIndex);
        }

        protected override void OnMove(IList movedItems, int oldStartIndex, int newStartIndex)
        {
            OnMoveAction?.Invoke(movedItems, oldStartIndex, newStartIndex);
        }

        protected override void OnRemove(IList removedItems, int startIndex)
        {
            OnRemoveAction?.Invoke(removedItems, startIndex);
        }

        protected override void OnReplace(IList oldItems, IList newItems, int startIndex)
        {
            OnReplaceAction?.Invoke(oldItems, newItems, startIndex);
        }

        protected override void OnReset()
        {
            OnResetAction?.Invoke();
        }

        /// <summary>
        /// Receives NewItems and NewStartingIndex. The index is -1 when the event gave no position.
        /// </summary>
        public Action<IList, int> OnAddAction { get; set; }

        public Action<IList, int, int> OnMoveAction { get; set; }

        public Action<IList, int> OnRemoveAction { get; set; }

        public Action<IList, IList, int> OnReplaceAction { get; set; }

        public Action OnResetAction { get; set; }
    }
}
