using System;
using System.Windows.Input;

namespace Almeto.Mvvm
{
    /// <summary>
    /// Base for the commands of this library: derived commands decide CanExecute and Execute, and
    /// raise CanExecuteChanged through RaiseCanExecuteChanged.
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        protected void RaiseCanExecuteChanged()
        {
            RaiseCanExecuteChanged(EventArgs.Empty);
        }

        protected void RaiseCanExecuteChanged(EventArgs args)
        {
            CanExecuteChanged?.Invoke(this, args);
        }
    }
}
