/*
 * Watches every level of one property path and calls the action when any level changes. A
 * PropertyObserver is attached, keyed by segment name, to each object along the chain that
 * implements INotifyPropertyChanged. When a segment's property changes, the observers below it are
 * dropped and re-attached starting from the new value, so the chain follows intermediate objects
 * that get replaced. The action receives the root source, the object that raised the change and
 * the remaining path from the changed segment.
 */
using Almeto.Extensions;
using System.Collections.Generic;
using System.ComponentModel;
using System;

namespace Almeto.Mvvm
{
    public class DeepPropertyObserverItem
    {
        private readonly WeakReference _propertySource;
        private readonly string[] _path;
        private readonly Action<object, object, string> _action;

        private readonly Dictionary<string, PropertyObserver> _propertyObservers;

        public DeepPropertyObserverItem(object propertySource, string[] path, Action<object, object, string> action)
        {
            _propertySource = new WeakReference(propertySource);
            _path = path;
            _action = action;

            var pathLength = this._path.Length;

            _propertyObservers = new Dictionary<string, PropertyObserver>(pathLength);
            AddListeners(propertySource, 0, pathLength);
        }

        /// <summary>
        /// Walks from segment start: it observes source for _path[i], then moves on to that
        /// property's value. The walk stops early at a null value, and objects without
        /// INotifyPropertyChanged are passed through without an observer.
        /// </summary>
        private void AddListeners(object source, int start, int count)
        {
            for (var i = start; (source != null) && (i < count); i++)
            {
                var sourceInpc = source as INotifyPropertyChanged;

                if (sourceInpc != null)
                {
                    var observer = new PropertyObserver(sourceInpc);
                    // Copies i so that each handler keeps its own level; a lambda capturing the
                    // for variable would see its final value.
                    var index = i;
                    observer.RegisterHandler(_path[i], n => OnPropertyChanged(n, index, count));
                    this._propertyObservers[_path[i]] = observer;
                }

                source = source.GetPropertyValueOrDefault<object>(_path[i]);
            }
        }

        private void RemoveListeners(int start, int count)
        {
            for (var i = start; i < count; i++)
            {
                _propertyObservers.Remove(_path[i]);
            }
        }

        /// <summary>
        /// Example for path A.B.C when B changes at level 1: RemoveListeners(2, 3) drops C's
        /// observer, sender.B is read, listeners are re-added from level 2, and the action gets
        /// "B.C".
        /// </summary>
        private void OnPropertyChanged(object sender, int start, int count)
        {
            var newStart = start + 1;
            RemoveListeners(newStart, count);

            var value = sender.GetPropertyValueOrDefault<object>(_path[start]);
            AddListeners(value, newStart, count);

            // string.Join with start 1 and count 3 joins the two segments B and C.
            _action(_propertySource.Target, sender, string.Join(".", _path, start, (count - start)));
        }

        public void ClearHandlers()
        {
            foreach (var item in this._propertyObservers)
            {
                item.Value.ClearHandlers();
            }

            _propertyObservers.Clear();
        }
    }
}
