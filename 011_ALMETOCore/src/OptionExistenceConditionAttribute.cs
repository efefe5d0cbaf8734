/*
 * Marks enum members with the device and version conditions under which that option exists.
 * Several attributes may sit on one member, and the option exists when any one of them holds; a
 * member with none always exists. Each attribute first checks device and version through
 * DeviceVersionOperations.IsValid. It then optionally reads a named entry from the shared settings
 * in SettingsProxy to decide whether a vendor feature is enabled.
 */
using Almeto.Extensions;
using Semver;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;

namespace ALMETO.Core
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class OptionExistenceConditionAttribute : Attribute
    {
        public AlmetoDevice Modulo; //Device
        public string VersaoMin;
        public string VersaoMax;
        public string PreReleaseContains;
        public string VendorFunctionEnabled;

        public bool Exists(AlmetoDevice modeloEquipamento, SemVersion versao)
        {
            if (!DeviceVersionOperations.IsValid(modeloEquipamento, versao, Modulo, VersaoMin, VersaoMax, PreReleaseContains))
                return false;

            if (VendorFunctionEnabled != null)
            {
                ApplicationSettingsBase settings = SettingsProxy.Proxy.Settings;

                if (settings != null)
                {
                    // The Properties lookup returns null for an unknown name, which avoids the
                    // exception the settings indexer throws for a missing entry.
                    object vendorFunction = settings.Properties[VendorFunctionEnabled] != null ? settings[VendorFunctionEnabled] : null;

                    if (vendorFunction != null)
                    {
                        const string Enabled = "IsEnabled";
                        return vendorFunction.GetPropertyValueOrDefault<bool>(Enabled);
                    }
                }
            }

            // Reached when no vendor entry is named, settings are not set, or the entry is absent
            // or null.
            return true;
        }

        public static bool Exists<TEnum>(TEnum option, AlmetoDevice modeloEquipamento, SemVersion versao)
        {
            var conditions = GetAttrs(option);

            bool anyConditionsFound = false;
            foreach (var condition in conditions)
            {
                anyConditionsFound = true;
                if (condition.Exists(modeloEquipamento, versao))
                    return true;
            }

            // Example: an option with attributes for two devices exists on either device, and an
            // option with no attributes gives true.
            return !anyConditionsFound;
        }

        public static IEnumerable<OptionExistenceConditionAttribute> GetAttrs<TEnum>(TEnum option)
        {
            Type t = typeof(TEnum);

            // The option must be a named member of TEnum; an unnamed value makes GetName return
            // null, and GetField then throws.
            string name = Enum.GetName(t, option);

            return t.GetField(name).GetCustomAttributes<OptionExistenceConditionAttribute>();
        }
    }
}
