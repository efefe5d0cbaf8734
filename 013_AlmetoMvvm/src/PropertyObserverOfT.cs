/*
 * Typed variant of the property observer: the base class keeps the source weakly, and handlers
 * receive it as TPropertySource. Handlers can be registered or removed by name, or by a lambda
 * such as s => s.Name, from which GetPropertyName takes the property name. As in the untyped
 * observer, the first registration of a name subscribes to it and later ones replace the handler.
 * A named change runs one handler, and a null or empty name runs all of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace Almeto.Mvvm
{
    /// <summary>
    /// 監視対象プロパティ名の指定にexpressionを使えるもの
    /// </summary>
    public class PropertyObserver<TPropertySource> : PropertyObserverBase
        where TPropertySource : INotifyPropertyChanged
    {
        private IDictionary<string, Action<TPropertySource>> _propertyToHandlerMap;

        public PropertyObserver(TPropertySource propertySource)
            : base(propertySource)
        {
            _propertyToHandlerMap = new Dictionary<string, Action<TPropertySource>>();
        }

        public PropertyObserver<TPropertySource> RegisterHandler(string propertyName, Action<TPropertySource> handler)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            if (!_propertyToHandlerMap.ContainsKey(propertyName))
            {
                AddListener(propertyName);
            }
            _propertyToHandlerMap[propertyName] = handler;
            return this;
        }
        /// <summary>
        /// The name is taken from the lambda's member access; the lambda itself is never compiled
        /// or run.
        /// </summary>
        public PropertyObserver<TPropertySource> RegisterHandler<TPropertyType>(Expression<Func<TPropertySource, TPropertyType>> expression, Action<TPropertySource> handler)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            string propertyName = GetPropertyName(expression);
            return RegisterHandler(propertyName, handler);
        }
        public PropertyObserver<TPropertySource> RemoveHandler(string propertyName)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }
            _propertyToHandlerMap.Remove(propertyName);
            RemoveListener(propertyName);
            return this;
        }
        /// <summary>
        /// Returning object lets value-type properties be passed too. They arrive wrapped in a
        /// conversion, which GetPropertyName unwraps.
        /// </summary>
        public PropertyObserver<TPropertySource> RemoveHandler(Expression<Func<TPropertySource, object>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            string propertyName = GetPropertyName(expression);
            return RemoveHandler(propertyName);
        }
        public void ClearHandlers()
        {
            foreach (var propertyName in _propertyToHandlerMap.Keys.ToArray())
            {
                RemoveHandler(propertyName);
            }
        }
        /// <summary>
        /// Reads the single member access in the lambda body, looking through one unary node, such
        /// as the boxing Convert added when s =&gt; s.Count is typed as object. For s =&gt;
        /// s.Address.City it returns City, the last member only. Any other body, for example s
        /// =&gt; s.A + 1, gives null.
        /// </summary>
        protected string GetPropertyName<TPropertyType>(Expression<Func<TPropertySource, TPropertyType>> expression)
        {
            LambdaExpression lambdaExpression = expression;
            MemberExpression memberExpression;
            if (lambdaExpression.Body is UnaryExpression)
            {
                UnaryExpression unaryExpression = lambdaExpression.Body as UnaryExpression;
                memberExpression = unaryExpression.Operand as MemberExpression;
            }
            else
            {
                memberExpression = lambdaExpression.Body as MemberExpression;
            }
            if (memberExpression != null)
            {
                return (memberExpression.Member as System.Reflection.PropertyInfo).Name;
            }
            return null;
        }
        /// <summary>
        /// Hides the base method so derived code gets a typed source. Once the source has been
        /// collected it gets the type's default instead, which is null for reference types.
        /// </summary>
        protected new TPropertySource GetPropertySource()
        {
            object source = base.GetPropertySource();
            if (source != null)
            {
                return (TPropertySource)source;
            }
            return default(TPropertySource);
        }
        protected override bool OnPropertyChanged(string propertyName)
        {
            Action<TPropertySource> handler;
            if (_propertyToHandlerMap.TryGetValue(propertyName, out handler))
            {
                handler(GetPropertySource());
                return true;
            }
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
