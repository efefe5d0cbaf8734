using System.Windows;

namespace MVVMHelpers.Behaviors
{
    /// <summary>
    /// Builds the clipboard object that <see cref="CopyBehavior"/> copies, and tells whether it can.
    /// </summary>
    public interface IDataObjectFactory
    {
        bool CanCreateIDataObject(object data, string format);

        IDataObject CreateIDataObject(object data, string format);
    }
}
