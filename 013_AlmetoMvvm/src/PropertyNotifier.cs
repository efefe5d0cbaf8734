/*
 * Helps view models assign a property and raise a change notification only when the value really
 * changes. It is built around one caller-supplied notify delegate, taking either
 * PropertyChangedEventArgs or a plain name, and RaisePropertyChanged uses whichever was given. One
 * SetAndRaiseIfNecessary overload writes through a ref to a backing field. The other reads and
 * writes the property on a source object by name through extension methods. The property name
 * defaults to the calling member's name.
 */
using Almeto.Extensions;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Almeto.Mvvm
{
    public class PropertyNotifier
    {
        private Action<PropertyChangedEventArgs> _notifyPropertyChangedArgsAction;
        private Action<string> _notifyPropertyChangedStringAction;

        public PropertyNotifier(Action<PropertyChangedEventArgs> notifyPropertyChangedAction)
        {
            if (notifyPropertyChangedAction == null)
            {
                throw new ArgumentNullException("notifyPropertyChangedAction");
            }
            _notifyPropertyChangedArgsAction = notifyPropertyChangedAction;
        }

        public PropertyNotifier(Action<string> notifyPropertyChangedAction)
        {
            if (notifyPropertyChangedAction == null)
            {
                throw new ArgumentNullException("notifyPropertyChangedAction");
            }
            _notifyPropertyChangedStringAction = notifyPropertyChangedAction;
        }

        /// <summary>
        /// Assigns a new value to the property. Then, raises the
        /// property changed notification if needed.
        /// </summary>
        /// <typeparam name="T">type of the property</typeparam>
        /// <param name="currentValue">current property value</param>
        /// <param name="newValue">new property value</param>
        /// <param name="onChange">Method to perform after value has changed</param>
        /// <param name="comparer">comparer instance</param>
        /// <param name="propertyName">name of the property</param>
        public void SetAndRaiseIfNecessary<T>(ref T currentValue, T newValue, Action<T, T> onChange = null, System.Collections.Generic.IEqualityComparer<T> comparer = null, [CallerMemberName] string propertyName = null)
        {
            if (comparer == null)
            {
                comparer = System.Collections.Generic.EqualityComparer<T>.Default;
            }
            // The default comparer uses T's Equals, so setting an equal value, for example a
            // string with the same content, does nothing: no write, no callback and no
            // notification.
            if (!comparer.Equals(currentValue, newValue))
            {
                var oldValue = currentValue;
                currentValue = newValue;
                // The field is updated before onChange and the notification, so both see the new
                // value. onChange gets the old value saved just before the write.
                if (onChange != null)
                {
                    onChange(oldValue, newValue);
                }
                RaisePropertyChanged(propertyName);
            }
        }
        public void SetAndRaiseIfNecessary<T>(object source, T newValue, Action<T, T> onChange = null, System.Collections.Generic.IEqualityComparer<T> comparer = null, [CallerMemberName] string propertyName = null)
        {
            if (comparer == null)
            {
                comparer = System.Collections.Generic.EqualityComparer<T>.Default;
            }
            var currentValue = source.GetPropertyValueOrDefault<T>(propertyName);
            if (!comparer.Equals(currentValue, newValue))
            {
                source.SetPropertyValue(propertyName, newValue);
                // Unlike the ref overload, this one raises the notification before onChange runs.
                RaisePropertyChanged(propertyName);
                if (onChange != null)
                {
                    onChange(currentValue, newValue);
                }
            }
        }
        protected void RaisePropertyChanged(string propertyName)
        {
            // Each constructor sets exactly one of the two delegates and rejects null, so one of
            // these branches always has a delegate to call.
            if (_notifyPropertyChangedArgsAction != null)
            {
                _notifyPropertyChangedArgsAction(new PropertyChangedEventArgs(propertyName));
            }
            else
            {
                _notifyPropertyChangedStringAction(propertyName);
            }
        }
    }
}
