/*
 * Base for commands whose ability to run depends on properties of a source object. Each
 * constructor registers OnPropertyChanged for the watched properties on a typed PropertyObserver,
 * stores the getter and computes the initial state from it right away. On every watched change the
 * getter runs again, and CanExecuteChanged is raised only when the result changes.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Almeto.Mvvm
{
    public abstract class PropertyWatcherCommandBase<TPropertySource> : CommandBase
         where TPropertySource : INotifyPropertyChanged
    {
        private PropertyObserver<TPropertySource> _propertyObserver;
        private Func<TPropertySource, bool> _propertyValueGetter;
        private bool _canExecute = true;
        public PropertyWatcherCommandBase(TPropertySource propertySource, string propertyName, Func<TPropertySource, bool> propertyValueGetter)
        {
            _propertyObserver = new PropertyObserver<TPropertySource>(propertySource);
            _propertyObserver.RegisterHandler(propertyName, OnPropertyChanged);
            _propertyValueGetter = propertyValueGetter;
            _canExecute = _propertyValueGetter(propertySource);
        }
        public PropertyWatcherCommandBase(TPropertySource propertySource, Expression<Func<TPropertySource, bool>> propertyExpression)
        {
            _propertyObserver = new PropertyObserver<TPropertySource>(propertySource);
            _propertyObserver.RegisterHandler(propertyExpression, OnPropertyChanged);
            // The same lambda names the watched property and, once compiled, gives the value, so
            // it must be a plain member access such as s => s.IsReady. Otherwise GetPropertyName
            // yields null and RegisterHandler throws ArgumentNullException.
            _propertyValueGetter = propertyExpression.Compile();
            _canExecute = _propertyValueGetter(propertySource);
        }
        public PropertyWatcherCommandBase(
            TPropertySource propertySource,
            Func<TPropertySource, bool> propertyValueGetter,
            Expression<Func<TPropertySource, object>> propertyExpression,
            params Expression<Func<TPropertySource, object>>[] extraProperties)
        {
            _propertyObserver = new PropertyObserver<TPropertySource>(propertySource);
            _propertyObserver.RegisterHandler(propertyExpression, OnPropertyChanged);
            foreach (var property in extraProperties)
            {
                _propertyObserver.RegisterHandler(property, OnPropertyChanged);
            }
            _propertyValueGetter = propertyValueGetter;
            _canExecute = _propertyValueGetter(propertySource);
        }
        protected void OnPropertyChanged(TPropertySource propertySource)
        {
            var newCanExecute = _propertyValueGetter(propertySource);
            // Comparing with the cached value avoids raising CanExecuteChanged for changes that
            // leave the result the same, for example true staying true.
            if (newCanExecute != _canExecute)
            {
                _canExecute = newCanExecute;
                RaiseCanExecuteChanged();
            }
        }
        public override bool CanExecute(object parameter)
        {
            return _canExecute;
        }
    }
}
