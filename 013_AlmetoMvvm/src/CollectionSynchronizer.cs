/*
 * Keeps two IList instances in step by replaying the changes of one onto the other, optionally
 * passing each item through a converter. Each list that raises collection change notifications is
 * watched by its own DelegateCollectionObserver. The observer's delegates route Add, Move, Remove,
 * Replace and Reset to the handlers here, and Mode decides which direction is acted on. A shared
 * _internalChange flag is set for the duration of every copy. While it is set, events raised by
 * the list being written are ignored, which stops the two lists from echoing changes back and
 * forth. Sync rebuilds one list wholesale from the other.
 */
using System.Collections;
using System.Collections.Specialized;
using System;

namespace Almeto.Mvvm
{
    public sealed class CollectionSynchronizer : PropertyNotificationObject
    {
        /// <summary>
        /// Watches First. Its delegates are wired once in the parameterless constructor, and the
        /// collection it watches is swapped each time First is assigned.
        /// </summary>
        private readonly DelegateCollectionObserver _firstObserver;
        private readonly DelegateCollectionObserver _secondObserver;
        /// <summary>
        /// True while a copy is in progress. HandleIfNotInternal reads it, and only
        /// DisposableHelper sets and clears it.
        /// </summary>
        private bool _internalChange;

        /// <summary>
        /// Both observers start out watching nothing. They get their collections when First and
        /// Second are assigned.
        /// </summary>
        public CollectionSynchronizer()
        {
            _firstObserver = new DelegateCollectionObserver
            {
                OnAddAction = OnFirstAdd,
                OnMoveAction = OnFirstMove,
                OnRemoveAction = OnFirstRemove,
                OnReplaceAction = OnFirstReplace,
                OnResetAction = OnFirstReset
            };

            _secondObserver = new DelegateCollectionObserver
            {
                OnAddAction = OnSecondAdd,
                OnMoveAction = OnSecondMove,
                OnRemoveAction = OnSecondRemove,
                OnReplaceAction = OnSecondReplace,
                OnResetAction = OnSecondReset
            };
        }

        /// <summary>
        /// Chains to this() so that both observers exist before the First and Second setters reach
        /// them. Sync then performs the initial copy in the chosen direction.
        /// </summary>
        public CollectionSynchronizer(IList first,
                                      IList second,
                                      SyncMode mode = SyncMode.FirstToSecond,
                                      bool keepOrdering = true) : this()
        {
            this.First = first;
            this.Second = second;
            this.Mode = mode;
            this.KeepOrdering = keepOrdering;

            this.Sync();
        }

        private IList _first;

        public IList First
        {
            get { return _first; }
            // OnFirstChanged is passed as the change callback, and it points _firstObserver at the
            // new list.
            set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _first, value, OnFirstChanged); }
        }

        private void OnFirstChanged(IList oldValue, IList newValue)
        {
            // A list that does not implement INotifyCollectionChanged becomes null here, so the
            // observer stops watching. Changes to such a list are picked up only by an explicit
            // Sync.
            _firstObserver.SetCollection(newValue as INotifyCollectionChanged);
        }

        private IList _second;

        public IList Second
        {
            get { return _second; }
            set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _second, value, OnSecondChanged); }
        }

        private void OnSecondChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            _secondObserver.SetCollection(newValue as INotifyCollectionChanged);
        }

        private SyncMode _mode = SyncMode.FirstToSecond;

        public SyncMode Mode
        {
            get { return _mode; }
            set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _mode, value); }
        }

        /// <summary>
        /// BothWays is FirstToSecond | SecondToFirst (binary 01 | 10 = 11), so a HasFlag check for
        /// either single direction is also true for BothWays.
        /// </summary>
        [Flags]
        public enum SyncMode
        {
            Off             = 0b000000000000,
            FirstToSecond   = 0b000000000001,
            SecondToFirst   = 0b000000000010,
            BothWays        = 0b000000000011
        }

        private bool _keepOrdering = true;

        public bool KeepOrdering
        {
            get { return _keepOrdering; }
            set { this.PropertyNotifier.SetAndRaiseIfNecessary(ref _keepOrdering, value); }
        }

        /// <summary>
        /// Applied to each item copied from First into Second, and to removed items before they are
        /// looked up in Second. When it is null, items are copied unchanged.
        /// </summary>
        public Func<object, object> FirstToSecondConverter { get; set; }

        public Func<object, object> SecondToFirstConverter { get; set; }

        /// <summary>
        /// Does nothing while either list is null. FirstToSecond is tested first and returns, so
        /// BothWays rebuilds Second from First and never the reverse. Off changes nothing.
        /// </summary>
        public void Sync()
        {
            if ((Second == null) || (First == null))
                return;

            // Raises _internalChange so that the Clear and Add calls on the destination, which its
            // observer reports, are not replayed back onto the source.
            using (new DisposableHelper(this))
            {
                if (Mode.HasFlag(SyncMode.FirstToSecond))
                {
                    Sync(First, Second, FirstToSecondConverter);
                    return;
                }

                if (Mode.HasFlag(SyncMode.SecondToFirst))
                {
                    Sync(Second, First, SecondToFirstConverter);
                    return;
                }
            }
        }

        private void OnFirstAdd(IList addedItems, int startIndex)
        {
            // Mode is checked when each event arrives, so a change of Mode applies from the next
            // event on. The same holds for every handler below.
            if (Mode.HasFlag(SyncMode.FirstToSecond))
                HandleIfNotInternal(() => HandleAdd(addedItems, this.Second, startIndex, KeepOrdering, FirstToSecondConverter));
        }

        private void OnFirstMove(IList movedItems, int oldStartIndex, int newStartIndex)
        {
            if (Mode.HasFlag(SyncMode.FirstToSecond))
                HandleIfNotInternal(() => HandleMove(movedItems, this.Second, oldStartIndex, newStartIndex, KeepOrdering));
        }

        private void OnFirstRemove(IList removedItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.FirstToSecond))
                HandleIfNotInternal(() => HandleRemove(removedItems, this.Second, FirstToSecondConverter));
        }

        private void OnFirstReplace(IList oldItems, IList newItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.FirstToSecond))
                HandleIfNotInternal(() => HandleReplace(oldItems, newItems, this.Second, startIndex, KeepOrdering, FirstToSecondConverter));
        }

        private void OnFirstReset()
        {
            // Uses the public Sync, so while FirstToSecond is set, the whole of Second is rebuilt
            // from First.
            if (Mode.HasFlag(SyncMode.FirstToSecond))
                HandleIfNotInternal(Sync);
        }


        private void OnSecondAdd(IList addedItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.SecondToFirst))
                HandleIfNotInternal(() => HandleAdd(addedItems, this.First, startIndex, KeepOrdering, SecondToFirstConverter));
        }

        private void OnSecondMove(IList movedItems, int oldStartIndex, int newStartIndex)
        {
            if (Mode.HasFlag(SyncMode.SecondToFirst))
                HandleIfNotInternal(() => HandleMove(movedItems, this.First, oldStartIndex, newStartIndex, KeepOrdering));
        }

        private void OnSecondRemove(IList removedItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.SecondToFirst))
                HandleIfNotInternal(() => HandleRemove(removedItems, this.First, SecondToFirstConverter));
        }

        private void OnSecondReplace(IList oldItems, IList newItems, int startIndex)
        {
            if (Mode.HasFlag(SyncMode.SecondToFirst))
                HandleIfNotInternal(() => HandleReplace(oldItems, newItems, this.First, startIndex, KeepOrdering, SecondToFirstConverter));
        }

        private void OnSecondReset()
        {
            // Mirrors the first list's reset: a reset of Second rebuilds First from it.
            if (Mode.HasFlag(SyncMode.SecondToFirst))
                HandleIfNotInternal(() => Sync(Second, First, SecondToFirstConverter));
        }

        /// <summary>
        /// Drops any event raised by a list this class is itself writing to. Otherwise it runs the
        /// action with the flag set, and the using block clears the flag even if the action throws.
        /// </summary>
        private void HandleIfNotInternal(Action action)
        {
            if (_internalChange)
                return;

            using (GetDisposableHelper())
            {
                action();
            }
        }

        private static void HandleAdd(IList addItems, IList destination, int index, bool keepOrdering, Func<object, object> converter)
        {
            // Falls back to appending when KeepOrdering is off or the event gave no index (-1).
            // For example, two items added at index 2 with ordering go to positions 2 and 3;
            // without ordering they go to the end.
            if (keepOrdering && (index > -1))
                HandleAddWithOrder(addItems, destination, index, converter);
            else
                HandleAddWithoutOrder(addItems, destination, converter);
        }

        private static void HandleAddWithoutOrder(IList addItems, IList destination, Func<object, object> converter)
        {
            foreach (var item in addItems)
            {
                // When a converter returns null, the original item is added in place of the
                // converted one.
                var itemToAdd = converter?.Invoke(item) ?? item;
                destination.Add(itemToAdd);
            }
        }

        private static void HandleAddWithOrder(IList addItems, IList destination, int index, Func<object, object> converter)
        {
            foreach (var item in addItems)
            {
                var itemToAdd = converter?.Invoke(item) ?? item;
                // index++ keeps several added items in source order. Items A and B added at index
                // 2 land at 2 and 3.
                destination.Insert(index++, itemToAdd);
            }
        }

        private static void HandleMove(IList movedItems, IList destination, int oldIndex, int newIndex, bool keepOrdering)
        {
            //Não precisa fazer nada se for para não guardar a ordem.
            if (!keepOrdering)
                return;

            // Elements are taken from destination itself rather than from movedItems, so no
            // converter is needed. This relies on destination holding the same order as the
            // source. For example, one item moved from 0 to 3 removes destination[0] and inserts
            // it at 3.
            for (var i = 0; i < movedItems.Count; i++)
            {
                var item = destination[oldIndex];
                destination.RemoveAt(oldIndex++);
                destination.Insert(newIndex++, item);
            }
        }

        private static void HandleRemove(IList removedItems, IList destination, Func<object, object> converter)
        {
            foreach (var item in removedItems)
            {
                // IList.Remove matches by equality and removes the first equal element. When a
                // converter creates new objects, the converted copy must compare equal to the
                // element in destination, or nothing is removed.
                var itemToRemove = converter?.Invoke(item) ?? item;
                destination.Remove(itemToRemove);
            }
        }

        private static void HandleReplace(IList oldItems, IList newItems, IList destination, int index, bool keepOrdering, Func<object, object> converter)
        {
            if (keepOrdering)
                HandleReplaceWithOrder(oldItems, newItems, destination, index, converter);
            else
                HandleReplaceWithoutOrder(oldItems, newItems, destination, converter);
        }

        private static void HandleReplaceWithoutOrder(IList oldItems, IList newItems, IList destination, Func<object, object> converter)
        {
            // Only pairs up to the shorter list are handled. With 3 old items and 2 new ones, 2
            // replacements are made.
            var count = Math.Min(oldItems.Count, newItems.Count);

            for (var i = 0; i < count; i++)
            {
                var oldItem = oldItems[i];
                var newItem = newItems[i];

                // The old item is converted as in HandleRemove, so Remove finds it only if
                // conversion returns an equal object.
                destination.Remove(converter?.Invoke(oldItem) ?? oldItem);

                // Without ordering, the replacement is appended at the end instead of taking the
                // old item's position.
                var itemToAdd = converter?.Invoke(newItem) ?? newItem;
                destination.Add(itemToAdd);
            }
        }

        private static void HandleReplaceWithOrder(IList oldItems, IList newItems, IList destination, int index, Func<object, object> converter)
        {
            var count = Math.Min(oldItems.Count, newItems.Count);

            for (var i = 0; i < count; i++)
            {
                var newItem = newItems[i];

                // Both lists hold the same order, so the old item's copy stands at index.
                destination.RemoveAt(index);

                var itemToAdd = converter?.Invoke(newItem) ?? newItem;
                // index++ makes the next pair go to the following position. oldItems serves here
                // only to bound the count.
                destination.Insert(index++, itemToAdd);
            }
        }

        private static void Sync(IList source, IList destination, Func<object, object> converter)
        {
            // Empties destination, then copies every source item in order, converted when a
            // converter is set.
            destination.Clear();

            foreach (var item in source)
            {
                var itemToAdd = converter?.Invoke(item) ?? item;
                destination.Add(itemToAdd);
            }
        }

        private DisposableHelper GetDisposableHelper()
        {
            return new DisposableHelper(this);
        }

        /// <summary>
        /// Sets _internalChange on construction and clears it on Dispose. It is always used in a
        /// using block so the flag spans exactly one copy.
        /// </summary>
        private class DisposableHelper : IDisposable
        {
            private CollectionSynchronizer _synchronizer;

            public DisposableHelper(CollectionSynchronizer synchronizer)
            {
                _synchronizer = synchronizer;
                _synchronizer._internalChange = true;
            }

            public void Dispose()
            {
                _synchronizer._internalChange = false;
                _synchronizer = null;
            }
        }
    }
}
