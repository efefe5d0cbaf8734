using System;

namespace Almeto.Mvvm
{
	public class DelegateCommand : DelegateCommandBase
	{
		private Func<bool> _canExecuteFunc;
		private Action _executeAction;

        /// <summary>
        /// Neither delegate is checked for null, so a null one throws when it is called.
        /// </summary>
        public DelegateCommand(Action executeAction, Func<bool> canExecuteFunc)
        {
            _executeAction = executeAction;
            _canExecuteFunc = canExecuteFunc;
        }


        /// <summary>
        /// With no predicate the command can always run.
        /// </summary>
        public DelegateCommand(Action executeAction) : this(executeAction, () => true)
        {
        }

        /// <summary>
        /// Determines whether the <see cref="DelegateCommand"/> can be executed.
        /// </summary>
        /// <returns>
        /// True if this <see cref="DelegateCommand"/> can be executed.
        /// </returns>
        /// <param name="parameter">Data to be passed to the command.</param>
        public override bool CanExecute(object parameter)
		{
			// The parameter is ignored; the predicate takes none.
			return _canExecuteFunc();
		}

        protected override void ExecuteDelegate(object parameter)
        {
            _executeAction();
        }
	}
}
