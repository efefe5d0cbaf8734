namespace Almeto.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public static class ObjectExtensions
    {
        #region Metodos

        /// <summary>
        /// Reads a public instance property by name; a null source, a missing property or a value
        /// that is not a T gives default(T).
        /// </summary>
        public static T GetPropertyValueOrDefault<T>(this Object source, String propertyName)
        {
            var property = GetProperty(source, propertyName);

            if (property == null || !property.CanRead)
                return default(T);

            return property.GetValue(source, null) is T value ? value : default(T);
        }

        /// <summary>
        /// Writes a public instance property by name; a missing property throws
        /// MissingMemberException.
        /// </summary>
        public static void SetPropertyValue<T>(this Object source, String propertyName, T value)
        {
            var property = GetProperty(source, propertyName);

            if (property == null)
                throw new MissingMemberException(source?.GetType().FullName, propertyName);

            property.SetValue(source, value, null);
        }

        public static Boolean HasProperty(this Object source, String propertyName)
        {
            return GetProperty(source, propertyName) != null;
        }

        public static IEnumerable<T> ToIEnumerable<T>(this T item)
        {
            yield return item;
        }

        private static PropertyInfo GetProperty(Object source, String propertyName)
        {
            if (source == null || propertyName == null)
                return null;

            return source.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
        }

        #endregion
    }
}
