/*
 * Keeps a target member assigned from an expression whenever the values the expression depends on
 * change. Each constructor compiles "target = expression" into a parameterless delegate and
 * attaches listeners to a DeepPropertyObserver rooted at the source object. Every notification
 * reruns the whole assignment. The first constructor finds what to watch by walking the expression
 * for member accesses; the second takes explicit property paths instead. Refresh runs the
 * assignment on demand, and Dispose clears the observer's handlers and drops the delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Almeto.Mvvm
{
    public class PropertyBridge
    {
        private Delegate _compiled;
        private DeepPropertyObserver _propertyObserver;
        /// <summary>
        /// The target must be assignable, for example a property or field access, or
        /// Expression.Assign throws.
        /// </summary>
        internal PropertyBridge(INotifyPropertyChanged source, Expression target, Expression expression)
        {
            var assignment = Expression.Assign(target, expression);
            _compiled = Expression.Lambda(assignment).Compile();

            _propertyObserver = new DeepPropertyObserver(source);
            foreach (var member in GetMemberExpressions(expression))
            {
                _propertyObserver.AddListener(member, (o, s, p) => this.OnExpressionPropertyChanged(), true);
            }
        }
        
        internal PropertyBridge(INotifyPropertyChanged source, Expression target, Expression expression, string propertyPath, params string[] extraPropertyPaths)
        {
            var assignment = Expression.Assign(target, expression);
            _compiled = Expression.Lambda(assignment).Compile();

            _propertyObserver = new DeepPropertyObserver(source);
            _propertyObserver.AddListener(propertyPath, (o, s, p) => this.OnExpressionPropertyChanged(), true);
            foreach (var extraPropertyPath in extraPropertyPaths)
                _propertyObserver.AddListener(extraPropertyPath, (o, s, p) => this.OnExpressionPropertyChanged(), true);
        }

        private void OnExpressionPropertyChanged()
        {
            _compiled.DynamicInvoke();
        }
        private List<MemberExpression> GetMemberExpressions(Expression expression)
        {
            var expressionList = new List<MemberExpression>();
            GetMemberExpressions(expression, expressionList);
            return expressionList;
        }
        /// <summary>
        /// Collects member accesses depth-first. A MemberExpression is taken whole and its inner
        /// expression is not visited, so for a.B.C only the a.B.C node is listed. Unary, method
        /// call, binary, lambda and conditional nodes are searched through their children. Other
        /// kinds, such as constants, add nothing, and neither does a null method.Object for a
        /// static call.
        /// </summary>
        private void GetMemberExpressions(Expression expression, List<MemberExpression> expressionList)
        {
            if (expression is MemberExpression)
            {
                expressionList.Add((MemberExpression)expression);
                return;
            }
            var unary = expression as UnaryExpression;
            if (unary != null)
            {
                GetMemberExpressions(unary.Operand, expressionList);
                return;
            }
            var method = expression as MethodCallExpression;
            if (method != null)
            {
                GetMemberExpressions(method.Object, expressionList);
                foreach (var argument in method.Arguments)
                {
                    GetMemberExpressions(argument, expressionList);
                }
                return;
            }
            var biExpression = expression as BinaryExpression;
            if (biExpression != null)
            {
                GetMemberExpressions(biExpression.Left, expressionList);
                GetMemberExpressions(biExpression.Right, expressionList);
                return;
            }
            var lambda = expression as LambdaExpression;
            if (lambda != null)
            {
                GetMemberExpressions(lambda.Body, expressionList);
                return;
            }
            var conditional = expression as ConditionalExpression;
            if (conditional != null)
            {
                GetMemberExpressions(conditional.Test, expressionList);
                GetMemberExpressions(conditional.IfFalse, expressionList);
                GetMemberExpressions(conditional.IfTrue, expressionList);
                return;
            }
        }
        public void Refresh()
        {
            // Because of the null check, Refresh does nothing after Dispose.
            _compiled?.DynamicInvoke();
        }
        public void Dispose()
        {
            _propertyObserver.ClearHandlers();
            _compiled = null;
        }
    }
}
