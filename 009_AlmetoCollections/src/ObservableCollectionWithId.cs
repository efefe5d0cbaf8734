using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Almeto.Collections
{
    /// <summary>
    /// Represents a dynamic ObservableCollection&lt;T&gt; that is also optimized for read performance using an id for each item.
    /// Use this collection instead of an ObservableCollection when you need improved read performance and you manually maintain the ids.
    /// </summary>
    /// <typeparam name="TItem">The type of the collection elements.</typeparam>
    /// <typeparam name="TId">They id type of each item.</typeparam>
    public partial class ObservableCollectionWithId<TItem, TId> : ObservableCollection<TItem>
    {
        #region Fields

        private readonly Func<TItem, TId> _idGetter;
        private readonly Dictionary<TId, TItem> _idToItemMap = new Dictionary<TId, TItem>();

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the ObservableCollectionWithId&lt;TItem, TId&gt;
        /// </summary>
        /// <param name="idGetter">Specify a lambda expression used to get the id for each item</param>
        public ObservableCollectionWithId(Func<TItem, TId> idGetter)
        {
            if (idGetter == null)
                throw new ArgumentNullException("idGetter", "The idGetter cannot be null because it is used to get the id of every item added to the collection!");

            _idGetter = idGetter;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the item with the specified id. Time complexity O(1)
        /// </summary>
        /// <param name="id">The id of the item together with which the item is stored in the collection.</param>
        /// <returns><c>default(TItem)</c> if no matching item is found. The item else.</returns>
        public TItem this[TId id]
        {
            get
            {
                // Returns default(TItem) for an unknown id instead of throwing. Use TryGet when
                // default(TItem) could be a stored value.
                if (_idToItemMap.ContainsKey(id))
                {
                    return _idToItemMap[id];
                }

                return default(TItem);
            }
        }

        public bool TryGet(TId id, out TItem item)
        {
            return _idToItemMap.TryGetValue(id, out item);
        }

        /// <summary>
        /// Determines whether ObservableCollection&lt;T&gt; contains any item with the specified id
        /// </summary>
        /// <param name="id">Id of the item</param>
        /// <returns><c>true</c> if the id was found accordingly;<c>false</c> else</returns>
        public bool ContainsItemWithId(TId id)
        {
            return _idToItemMap.ContainsKey(id);
        }

        #endregion

        #region Public interface methods

        /// <summary>
        /// The map is filled before the list changes, so a duplicate id throws from Dictionary.Add
        /// and leaves both the list and the map untouched.
        /// </summary>
        protected override void InsertItem(int index, TItem item)
        {
            AddToMap(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // Index is an int, so this binds to the positional indexer, not the id indexer.
            RemoveFromMap(this[index]);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, TItem item)
        {
            // The old id is removed first, so an item can be replaced by one with the same id. An id
            // that another item holds puts the old id back before it throws.
            RemoveFromMap(this[index]);
            try
            {
                AddToMap(item);
            }
            catch (ArgumentException)
            {
                AddToMap(this[index]);
                throw;
            }
            base.SetItem(index, item);
        }

        #endregion

        #region Private methods

        private void AddToMap(TItem item)
        {
            TId id = _idGetter(item);

            _idToItemMap.Add(id, item);
        }

        private void RemoveFromMap(TItem item)
        {
            // The id is computed again on removal, so an item's id must not change while it is in
            // the collection, or the old entry stays in the map.
            TId id = _idGetter(item);

            _idToItemMap.Remove(id);
        }

        #endregion
    }
}
