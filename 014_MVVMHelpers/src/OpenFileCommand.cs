/*
 * Command that starts the file named by a string parameter with Process.Start. CanExecute accepts
 * only a non-null string that names an existing file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;

namespace MVVMHelpers
{
  /// <summary>
  /// Simple ICommand that opens the file location passed in as parameter
  /// </summary>
  public class OpenFileCommand : ICommand
  {
    public bool CanExecute(object parameter)
    {
      var path = parameter as string;

      if (path == null)
      {
        return false;
      }

      return File.Exists(path);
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
      var path = parameter as string;

      if (path == null)
      {
        return;
      }

      // Execute filters only a null or non-string parameter; the File.Exists check lives in
      // CanExecute alone.
      Process.Start(new ProcessStartInfo(path));
    }
  }
}
