/*
 * Gives one lazily created shared instance holding the application settings.
 * OptionExistenceConditionAttribute reads it, and a null Settings there means no vendor check.
 */
using Almeto.Mvvm;
using System.Configuration;

namespace ALMETO.Core
{
    public class SettingsProxy : PropertyNotificationObject
    {
        private static SettingsProxy _proxy;
        private ApplicationSettingsBase _settings;

        public static SettingsProxy Proxy
        {
            get
            {
                if (_proxy == null)
                {
                    _proxy = new SettingsProxy();
                }
                return _proxy;
            }
        }

        public ApplicationSettingsBase Settings
        {
            get => _settings;
            // Raises change notification for Settings through the notifier when the value is
            // replaced.
            set => PropertyNotifier.SetAndRaiseIfNecessary(ref _settings, value, null, null, nameof(Settings));
        }
    }
}
