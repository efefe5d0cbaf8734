using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ALMETO.Core
{
    /// <summary>
    /// The container for <see cref="ModelBase"/> errors.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CustomErrorsContainer<T>
    {
        /// <summary>
        /// Properties that have errors are kept only while they have at least one error, so
        /// HasErrors can be simply whether the map is empty.
        /// </summary>
        private readonly Action<string> _raiseErrorsChanged;
        private readonly Dictionary<string, IList<T>> _propertyToErrorsMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomErrorsContainer{T}"/> class.
        /// </summary>
        /// <param name="raiseErrorsChanged">The raise errors changed.</param>
        /// <exception cref="System.ArgumentNullException">raiseErrorsChanged</exception>
        public CustomErrorsContainer(Action<string> raiseErrorsChanged)
        {
            // Requiring the callback here is what lets RaiseErrorsChanged rely on it existing.
            _raiseErrorsChanged = raiseErrorsChanged ?? throw new ArgumentNullException("raiseErrorsChanged");
            _propertyToErrorsMap = new Dictionary<string, IList<T>>();
        }

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors => _propertyToErrorsMap.Count > 0;

        /// <summary>
        /// Clears the errors.
        /// <para>Will raise the errorschanged event.</para>
        /// </summary>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        public void ClearErrors<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            string propertyName = PropertySupport.ExtractPropertyName(propertyExpression);
            ClearErrors(propertyName);
        }

        /// <summary>
        /// Clears the errors.
        /// <para>Will raise the errorschanged event.</para>
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void ClearErrors(string propertyName)
        {
            _propertyToErrorsMap.Remove(propertyName);
            RaiseErrorsChanged(propertyName);
        }

        /// <summary>
        /// Gets the errors for the specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The errors for the property.</returns>
        public IEnumerable<T> GetErrors(string propertyName)
        {
            IList<T> list;
            // A null name or a property without errors gives an empty sequence, never null.
            if (propertyName != null && _propertyToErrorsMap.TryGetValue(propertyName, out list))
            {
                foreach (var val in list)
                {
                    yield return val;
                }
            }
        }

        /// <summary>
        /// Returns each error paired with its property name, in the map's key order.
        /// </summary>
        public IEnumerable<Tuple<string, T>> GetAllErrors()
        {
            foreach (var kv in _propertyToErrorsMap)
            {
                foreach (var val in kv.Value)
                {
                    yield return new Tuple<string, T>(kv.Key, val);
                }
            }
        }

        /// <summary>
        /// Sets the errors.
        /// </summary>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        /// <param name="propertyErrors">The property errors.</param>
        public void SetErrors<TProperty>(Expression<Func<TProperty>> propertyExpression, IEnumerable<T> propertyErrors)
        {
            SetErrors(PropertySupport.ExtractPropertyName(propertyExpression), propertyErrors);
        }

        /// <summary>
        /// Sets the errors.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="newValidationResults">The new validation results.</param>
        public void SetErrors(string propertyName, IEnumerable<T> newValidationResults)
        {
            // The sequence is enumerated twice, so a lazy source is evaluated twice. An empty
            // source removes the property, keeping the rule that only properties with errors stay
            // in the map.
            if (newValidationResults.ToList().Count > 0)
            {
                _propertyToErrorsMap[propertyName] = newValidationResults.ToList();
            }
            else if (_propertyToErrorsMap.ContainsKey(propertyName))
            {
                _propertyToErrorsMap.Remove(propertyName);
            }
            // Raised even when nothing changed, so every call notifies listeners.
            RaiseErrorsChanged(propertyName);
        }

        /// <summary>
        /// Raises the errors changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void RaiseErrorsChanged(string propertyName)
        {
            _raiseErrorsChanged?.Invoke(propertyName);
        }
    }
}
