/*
 * Wraps content with a Timed flag that turns true when the item expires or Close is called, plus a
 * Sticky flag and an optional per-item TimeSpan that TimedObservableCollection reads.
 */
using System;

using Almeto.Mvvm;

namespace Almeto.Collections
{
    public class TimedItem<T> : PropertyNotificationObject
    {
        #region Fields

        private bool _timed;

        #endregion

        #region Ctor

        public TimedItem(T content)
        {
            Content = content;

            Sticky = false;
        }

        public TimedItem(T content, bool sticky)
        {
            Content = content;

            Sticky = sticky;
        }

        #endregion

        public bool Timed
        {
            get { return _timed; }
            set
            {
                PropertyNotifier.SetAndRaiseIfNecessary(ref _timed, value);
            }
        }

        public bool Sticky { get; private set; }

        /// <summary>
        /// Null makes the collection use its own TimeSpan on insert.
        /// </summary>
        public TimeSpan? TimeSpan { get; set; }

        public T Content { get; private set; }

        public void Close()
        {
            Timed = true;
        }
    }
}
