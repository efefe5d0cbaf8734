/*
 * Caps an observable list at MaxItemCount entries: an insert past the cap removes index 0, and
 * lowering the cap removes from the end until Count fits.
 */
using System;
using System.Collections.ObjectModel;

namespace Almeto.Collections
{
    public class LimitedObservableCollection<T> : ObservableCollection<T>
    {
        #region Fields

        /// <summary>
        /// Int32.MaxValue leaves the list effectively uncapped.
        /// </summary>
        private int _maxItemCount = Int32.MaxValue;

        #endregion

        #region Ctor

        public LimitedObservableCollection() : base()
        {

        }

        public LimitedObservableCollection(int maxItemCount)
            : this()
        {
            MaxItemCount = maxItemCount;
        }

        #endregion

        public int MaxItemCount
        {
            get { return _maxItemCount; }
            set
            {
                if (_maxItemCount == value) return;

                var oldValue = _maxItemCount;
                _maxItemCount = value;
                OnMaxItemCountChanged(oldValue, value);
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MaxItemCount"));
            }
        }

        /// <summary>
        /// Example: [a,b,c,d] with newValue 2 removes d, then c, leaving [a,b].
        /// </summary>
        protected void OnMaxItemCountChanged(int oldValue, int newValue)
        {
            while (Count > newValue) RemoveAt(Count - 1);
        }

        protected override void InsertItem(int index, T item)
        {
            // Only one item is dropped per insert; lowering the cap trims the list at once.
            base.InsertItem(index, item);

            // Example: cap 3 and [a,b,c]; Add(d) gives [a,b,c,d], then [b,c,d].
            if (Count > MaxItemCount)
            {
                RemoveAt(0);
            }
        }

    }
}
