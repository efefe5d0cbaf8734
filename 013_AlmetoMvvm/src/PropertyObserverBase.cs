/*
 * Base for observers that listen to a source's PropertyChanged through WPF's
 * PropertyChangedEventManager. The source is held only through a WeakReference, so the observer
 * does not keep it alive. AddListener and RemoveListener subscribe this object per property name
 * and skip the call if the source is gone. ReceiveWeakEvent sends each event to the virtual
 * OnPropertyChanged, or to OnAllPropertiesChanged when the name is null or empty, which is the
 * convention for all properties changing. Both virtuals return false here.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace Almeto.Mvvm
{
    public class PropertyObserverBase : IWeakEventListener
    {
        private readonly WeakReference _propertySourceRef;

        public PropertyObserverBase(INotifyPropertyChanged propertySource)
        {
            _propertySourceRef = new WeakReference(propertySource);
        }
        protected void AddListener(string propertyName)
        {
            INotifyPropertyChanged source = GetPropertySource();
            if (source != null)
            {
                PropertyChangedEventManager.AddListener(source, this, propertyName);
            }
        }
        protected void RemoveListener(string propertyName)
        {
            INotifyPropertyChanged source = GetPropertySource();
            if (source != null)
            {
                PropertyChangedEventManager.RemoveListener(source, this, propertyName);
            }
        }
        protected INotifyPropertyChanged GetPropertySource()
        {
            try
            {
                return (INotifyPropertyChanged)_propertySourceRef.Target;
            }
            catch
            {
                return null;
            }
        }
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                var propertyName = ((PropertyChangedEventArgs)e).PropertyName;
		if (String.IsNullOrEmpty(propertyName))
		{
                    return OnAllPropertiesChanged();
                }
                return OnPropertyChanged(propertyName);
            }
            // Events from any other manager are reported as unhandled.
            return false;
        }

        protected virtual bool OnPropertyChanged(string propertyName)
        {
            return false;
        }

        protected virtual bool OnAllPropertiesChanged()
        {
            return false;
        }
    }
}
