/*
 * Base for delegate-backed commands. It seals Execute so that every run of ExecuteDelegate happens
 * between setting and clearing IsExecuting, and it adds public methods that let outside code raise
 * CanExecuteChanged.
 */
using System;

namespace Almeto.Mvvm
{
    public abstract class DelegateCommandBase : CommandBase
    {
        public bool IsExecuting { get; private set; }

        public sealed override void Execute(object parameter)
        {
            // IsExecuting goes back to false also when the delegate throws.
            IsExecuting = true;
            try
            {
                ExecuteDelegate(parameter);
            }
            finally
            {
                IsExecuting = false;
            }
        }

        /// <summary>
        /// Subclasses put the command's work here, and it runs only through Execute.
        /// </summary>
        protected abstract void ExecuteDelegate(object parameter);

        public void CallRaiseCanExecuteChanged(EventArgs args)
        {
            RaiseCanExecuteChanged(args);
        }

        public void CallRaiseCanExecuteChanged()
        {
            RaiseCanExecuteChanged();
        }
    }
}
