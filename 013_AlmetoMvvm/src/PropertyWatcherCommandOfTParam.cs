using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Almeto.Mvvm
{
    /// <summary>
    /// Command that runs the given action with the command parameter; executability comes from
    /// the watched property logic in the base.
    /// </summary>
    public class PropertyWatcherCommand<TPropertySource, TParam> : PropertyWatcherCommandBase<TPropertySource>
           where TPropertySource : INotifyPropertyChanged
    {
        private Action<TParam> _executeAction;
        public PropertyWatcherCommand(Action<TParam> executeAction, TPropertySource propertySource, Func<TPropertySource, bool> propertyValueGetter, Expression<Func<TPropertySource, object>> propertyExpression, params Expression<Func<TPropertySource, object>>[] extraProperties)
            : base(propertySource, propertyValueGetter, propertyExpression, extraProperties)
        {
            _executeAction = executeAction;
        }
        public override void Execute(object parameter)
        {
            // A parameter that is not a TParam throws InvalidCastException.
            _executeAction((TParam)parameter);
        }
    }
}
