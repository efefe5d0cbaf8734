/*
 * Registers callbacks on dotted property paths such as "A.B.C", starting from a source object held
 * by weak reference. Each path gets one DeepPropertyObserverItem, stored under the path string,
 * which does the watching along the chain. The expression overloads turn lambda or member
 * expressions into that dotted string by walking the tree from the last member back to the first.
 * ClearHandlers detaches the observers of every item and forgets all paths.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.ComponentModel;
using System;

namespace Almeto.Mvvm
{
    public class DeepPropertyObserver
    {
        /// <summary>
        /// A weak reference, so items created later receive whatever target is still alive,
        /// possibly null.
        /// </summary>
        private readonly WeakReference _propertySourceRef;

        private readonly Dictionary<string, DeepPropertyObserverItem> _items =
            new Dictionary<string, DeepPropertyObserverItem>();

        public DeepPropertyObserver(INotifyPropertyChanged propertySource)
        {
            _propertySourceRef = new WeakReference(propertySource);
        }

        public void AddListener(string propertyPath, Action<object, object, string> action, bool overwriteIfExists = false)
        {
            // Registering the same path twice throws unless overwriteIfExists is set, in which
            // case the stored item is replaced.
            if (_items.ContainsKey(propertyPath) && !overwriteIfExists)
            {
                throw new Exception("Already exists an listener to this property.");
            }

            // Splitting on '.' turns "Customer.Address.City" into three segments, each watched at
            // its own level.
            _items[propertyPath] = new DeepPropertyObserverItem(GetPropertySource(), propertyPath.Split('.'), action);
        }

        public void AddListener<TPropertySource, TPropertyType>(Expression<Func<TPropertySource, TPropertyType>> expression, Action<object, object, string> action, bool overwriteIfExists = false)
        {
            // For example, x => x.Customer.Address gives the path "Customer.Address".
            var path = GetPropertyPath(expression);
            AddListener(path, action, overwriteIfExists);
        }

        public void AddListener(MemberExpression expression, Action<object, object, string> action, bool overwriteIfExists = false)
        {
            var path = GetPropertyPath(expression);
            AddListener(path, action, overwriteIfExists);
        }

        protected void RemoveListener(string propertyPath)
        {
            _items.Remove(propertyPath);
        }

        public void ClearHandlers()
        {
            foreach (var item in _items)
            {
                item.Value.ClearHandlers();
            }

            _items.Clear();
        }

        protected INotifyPropertyChanged GetPropertySource()
        {
            // Returns null once the source has been collected. Any exception while reading or
            // casting the target is also turned into null.
            try
            {
                return (INotifyPropertyChanged) _propertySourceRef.Target;
            }
            catch
            {
                return null;
            }


        }

        protected static string GetPropertyPath<TPropertySource, TPropertyType>(Expression<Func<TPropertySource, TPropertyType>> expression)
        {
            return GetPropertyPath((Expression)expression);
        }

        /// <summary>
        /// Unwraps the lambda body first, then unary nodes such as a Convert that boxes a
        /// value-type property to object, then resolves the member chain. Any other node, such as a
        /// method call, throws NotSupportedException.
        /// </summary>
        private static string GetPropertyPath(Expression expression)
        {
            if (expression is LambdaExpression)
            {
                return GetPropertyPath(((LambdaExpression)expression).Body);
            }

            if (expression is UnaryExpression)
            {
                return GetPropertyPath(((UnaryExpression)expression).Operand);

            }

            if (expression is MemberExpression)
            {
                return GetPropertyPath((MemberExpression) expression);
            }

            // A binary body gives the path of its left side.
            if (expression is BinaryExpression)
            {
                return GetPropertyPath(((BinaryExpression) expression).Left);
            }

            throw new NotSupportedException("Expressão inválida para um observer!");
        }

        /// <summary>
        /// Builds the path recursively from the innermost member. For x.A.B, the node for B has A
        /// as its parent, giving "A" + "." + "B". The recursion stops at the parameter x, because
        /// it is not a member expression.
        /// </summary>
        private static string GetPropertyPath(MemberExpression memberExpression)
        {
            if (memberExpression == null)
            {
                return null;
            }

            string path = memberExpression.Member.Name;

            var parentMember = memberExpression.Expression as MemberExpression;

            if (parentMember == null)
            {
                // A cast between members, as in ((Derived)x.A).B, is stepped through so that A
                // still joins the path. A binary parent contributes its left side.
                var unaryParent = memberExpression.Expression as UnaryExpression;
                if (unaryParent != null)
                {
                    parentMember = unaryParent.Operand as MemberExpression;
                }

                var binaryParent = memberExpression.Expression as BinaryExpression;
                if (binaryParent != null)
                {
                    parentMember = binaryParent.Left as MemberExpression;
                }

            }

            if (parentMember != null)
            {
                path = string.Concat(GetPropertyPath(parentMember), ".", path);
            }

            return path;
        }
    }
}
