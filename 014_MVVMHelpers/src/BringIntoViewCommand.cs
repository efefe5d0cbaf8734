/*
 * Command that scrolls a FrameworkElement, passed as the parameter, into view. CanExecute and
 * Execute both treat null or any other parameter type as unusable, so Execute then does nothing.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace MVVMHelpers
{
  /// <summary>
  /// Default implementation of ICommand that calls BringIntoView on the passed in element
  /// </summary>
  public class BringIntoViewCommand : ICommand
  {
    public bool CanExecute(object parameter)
    {
      return (parameter as FrameworkElement) != null;
    }

    public void Execute(object parameter)
    {
      var frameworkElement = parameter as FrameworkElement;
      if (frameworkElement != null)
      {
        frameworkElement.BringIntoView();
      }
    }

    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// Only derived classes can raise CanExecuteChanged, through this method.
    /// </summary>
    protected void RaiseCanExecuteChanged()
    {
      if (CanExecuteChanged != null)
      {
        CanExecuteChanged(this, EventArgs.Empty);
      }
    }
  }
}
