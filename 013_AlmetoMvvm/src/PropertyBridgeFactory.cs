/*
 * Builds PropertyBridge instances from lambda syntax, passing on only the bodies of the target and
 * value lambdas. Unless refresh is false, the bridge runs once at creation, so the target starts
 * in sync instead of waiting for the first change notification.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Almeto.Mvvm
{
    public static class PropertyBridgeFactory
    {
        public static PropertyBridge CreatePropertyBridge<TPropertySource, TPropertyType>(
        TPropertySource source,
        Expression<Func<TPropertyType>> target,
        Expression<Func<TPropertyType>> expression,
        bool refresh = true)
        where TPropertySource : INotifyPropertyChanged
        {
            var bridge = new PropertyBridge(source, target.Body, expression.Body);
            if (refresh)
            {
                bridge.Refresh();
            }
            return bridge;
        }
        /// <summary>
        /// This form watches only the given property path, not the member accesses found in the
        /// value expression.
        /// </summary>
        public static PropertyBridge CreatePropertyBridge<TPropertySource, TPropertyType>(
        TPropertySource source,
        Expression<Func<TPropertyType>> target,
        Expression<Func<TPropertyType>> expression,
        string propertyPath,
        bool refresh = true)
        where TPropertySource : INotifyPropertyChanged
        {
            var bridge = new PropertyBridge(source, target.Body, expression.Body, propertyPath);
            if (refresh)
            {
                bridge.Refresh();
            }
            return bridge;
        }
    }
}
