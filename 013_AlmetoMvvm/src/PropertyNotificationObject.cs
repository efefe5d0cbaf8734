/*
 * Derived classes change their properties through the protected PropertyNotifier. It is built with
 * this object's RaisePropertyChanged as its callback, so each notification leaves as this object's
 * PropertyChanged event.
 */
using System.ComponentModel;

namespace Almeto.Mvvm
{
    /// <summary>
    /// Base for objects that raise PropertyChanged through a <see cref="Mvvm.PropertyNotifier"/>.
    /// </summary>
    public abstract class PropertyNotificationObject : INotifyPropertyChanged
    {
        protected PropertyNotifier PropertyNotifier;

        protected PropertyNotificationObject()
        {
            PropertyNotifier = new PropertyNotifier(RaisePropertyChanged);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs e)
        {
            // The sender is this object, not the notifier, so listeners see the model whose
            // property changed.
            PropertyChanged?.Invoke(this, e);
        }
    }
}
