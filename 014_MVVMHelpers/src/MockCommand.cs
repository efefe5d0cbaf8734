/*
 * Placeholder command that never reports itself executable and whose Execute does nothing, so
 * bound controls stay disabled.
 */
using System;
using System.Windows.Input;

namespace MVVMHelpers
{
  /// <summary>
  /// Default implementation of a mock ICommand implementation
  /// </summary>
  public class MockCommand : ICommand
  {
    public bool CanExecute(object parameter)
    {
      return false;
    }

    public event EventHandler CanExecuteChanged;

    protected void RaiseCanExecuteChanged()
    {
      if (CanExecuteChanged != null)
      {
        CanExecuteChanged(this, EventArgs.Empty);
      }
    }

    public void Execute(object parameter)
    {
    }
  }
}
