/*
 * Maps property names to handlers on a weakly referenced source, and each handler receives the
 * source as an object. RegisterHandler starts listening through the base class only the first time
 * a name is seen; after that it replaces the existing handler, so each name has at most one
 * handler and one listener. A notification for a registered name runs its handler, and an empty or
 * null name from the base runs every handler.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Almeto.Mvvm
{
    /// <summary>
    /// 監視対象プロパティ名の指定にexpressionを使わないもの
    /// </summary>
    public class PropertyObserver : PropertyObserverBase
    {
        private Dictionary<string, System.Action<object>> _propertyToHandlerMap;

        public PropertyObserver(INotifyPropertyChanged propertySource) : base(propertySource)
        {
            _propertyToHandlerMap = new Dictionary<string, System.Action<object>>();
        }

        public PropertyObserver RegisterHandler(string propertyName, System.Action<object> handler)
        {
            if (propertyName == null)
            {
                throw new System.ArgumentNullException("propertyName");
            }
            if (handler == null)
            {
                throw new System.ArgumentNullException("handler");
            }
            if (!_propertyToHandlerMap.ContainsKey(propertyName))
            {
                AddListener(propertyName);
            }
            _propertyToHandlerMap[propertyName] = handler;
            return this;
        }
        public PropertyObserver RemoveHandler(string propertyName)
        {
            if (propertyName == null)
            {
                throw new System.ArgumentNullException("propertyName");
            }
            _propertyToHandlerMap.Remove(propertyName);
            RemoveListener(propertyName);
            return this;
        }
        public void ClearHandlers()
        {
            // The keys are copied to an array first because RemoveHandler changes the dictionary
            // during the loop.
            foreach (var propertyName in _propertyToHandlerMap.Keys.ToArray())
            {
                RemoveHandler(propertyName);
            }
        }
        protected override bool OnPropertyChanged(string propertyName)
        {
            System.Action<object> handler;
            if (_propertyToHandlerMap.TryGetValue(propertyName, out handler))
            {
                handler(GetPropertySource());
                return true;
            }
            // Returning false tells the weak-event caller that this name was not handled.
            return false;
        }
        protected override bool OnAllPropertiesChanged()
        {
            var source = GetPropertySource();
            foreach (var handler in _propertyToHandlerMap.Values)
            {
                handler(source);
            }
            return true;
        }
    }
}
