/*
 * Holds TimedItem entries and marks each non-sticky one Timed once a delay runs out; a task
 * continuation sets the flag but does not remove the item, so expired items stay until ClearTimeds
 * removes them.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Almeto.Collections
{
    public class TimedObservableCollection<T> : ObservableCollection<TimedItem<T>>
    {
        #region Ctor

        public TimedObservableCollection()
        {
            // Default delay for items with no TimeSpan of their own.
            TimeSpan = TimeSpan.FromSeconds(5);
        }

        public TimedObservableCollection(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        #endregion

        public TimeSpan TimeSpan { get; set; }

        public void ClearTimeds()
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Timed)
                {
                    RemoveAt(i);
                    // Steps back because removing shifts the next item into slot i; without it
                    // that item would be skipped.
                    i--;
                }                
            }
        }

        public void Add(T content)
        {
            Add(new TimedItem<T>(content));
        }

        protected override void InsertItem(int index, TimedItem<T> item)
        {
            base.InsertItem(index, item);

            // Clears Timed so an item that was closed or expired earlier starts fresh when added
            // again.
            item.Timed = false;

            if (!item.Sticky)
            {
                Task.Delay(item.TimeSpan ?? TimeSpan).ContinueWith(n => item.Timed = true); 
            }
        }

        protected override void SetItem(int index, TimedItem<T> item)
        {
            base.SetItem(index, item);

            RestartTimer(item);
        }

        private void RestartTimer(TimedItem<T> item)
        {
            item.Timed = false;

            // Replacing an item restarts its timer with the collection's TimeSpan; a sticky item
            // gets none.
            if (!item.Sticky)
                Task.Delay(TimeSpan).ContinueWith(n => item.Timed = true);
        }
    }
}
