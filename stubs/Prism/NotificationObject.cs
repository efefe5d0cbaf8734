// Stand-in for Prism 4's Microsoft.Practices.Prism.ViewModel.NotificationObject and
// PropertySupport, which are not served here: only the members that ALMETO.Core calls.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Microsoft.Practices.Prism.ViewModel
{
    [Serializable]
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(PropertySupport.ExtractPropertyName(propertyExpression));
        }
    }

    public static class PropertySupport
    {
        /// <summary>
        /// The name of the property that the expression reads, as in () => Name; anything else
        /// throws ArgumentException.
        /// </summary>
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException(nameof(propertyExpression));

            if (!(propertyExpression.Body is MemberExpression member) || !(member.Member is PropertyInfo property))
                throw new ArgumentException("The expression does not read a property.", nameof(propertyExpression));

            return property.Name;
        }
    }
}
