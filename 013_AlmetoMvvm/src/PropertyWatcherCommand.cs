/*
 * Command that runs a given action on Execute while its CanExecute follows a bool computed from a
 * watched source, with the watching done by the base class. Its three constructors mirror the base
 * ones. The first takes a property name and a getter. The second takes a bool lambda that both
 * names the property and computes the value. The third takes a getter plus one or more lambdas
 * naming the properties to watch.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Almeto.Mvvm
{
    public class PropertyWatcherCommand<TPropertySource> : PropertyWatcherCommandBase<TPropertySource>
           where TPropertySource : INotifyPropertyChanged
    {
        private Action _executeAction;
        public PropertyWatcherCommand(Action executeAction, TPropertySource propertySource, string propertyName, Func<TPropertySource, bool> propertyValueGetter) : base(propertySource, propertyName, propertyValueGetter)
        {
            _executeAction = executeAction;
        }
        public PropertyWatcherCommand(Action executeAction, TPropertySource propertySource, Expression<Func<TPropertySource, bool>> propertyExpression) : base(propertySource, propertyExpression)
        {
            _executeAction = executeAction;
        }
        public PropertyWatcherCommand(Action executeAction, TPropertySource propertySource, Func<TPropertySource, bool> propertyValueGetter, Expression<Func<TPropertySource, object>> propertyExpression, params Expression<Func<TPropertySource, object>>[] extraProperties)
            : base(propertySource, propertyValueGetter, propertyExpression, extraProperties)
        {
            _executeAction = executeAction;
        }
        public override void Execute(object parameter)
        {
            _executeAction();
        }
    }
}
