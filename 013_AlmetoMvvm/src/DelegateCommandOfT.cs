using System;

namespace Almeto.Mvvm
{
	public class DelegateCommand<T> : DelegateCommandBase
	{
		private Func<T,bool> _canExecuteFunc;
		private Action<T> _executeAction;

        public DelegateCommand(Action<T> executeAction, Func<T,bool> canExecuteFunc)
        {
            _executeAction = executeAction;
            _canExecuteFunc = canExecuteFunc;
        }

        public DelegateCommand(Action<T> executeAction) : this(executeAction, n => true)
        {
        }

        public override bool CanExecute(object parameter)
		{
			// The cast throws when the parameter is not a T. A null parameter gives default(T),
			// also when T is a non-nullable value type.
			return _canExecuteFunc(parameter == null ? default(T) : (T)parameter);
		}

        protected override void ExecuteDelegate(object parameter)
        {
            _executeAction(parameter == null ? default(T) : (T)parameter);
        }
	}
}
