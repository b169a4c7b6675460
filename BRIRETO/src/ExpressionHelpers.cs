/*
 * Reads a member name out of a lambda, and evaluates expression trees with reflection instead of
 * compiling them. Evaluate handles constants, field and property reads, array indexing and method
 * calls. It evaluates each node's inner expressions first, so for () => local.Items[i] it reads
 * the captured closure object, then its fields, then indexes the array.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace BRIRETO
{
    public static class ExpressionHelpers
    {
        public static string MemberName<T, V>(this Expression<Func<T, V>> expression)
        {
            var memberAccess = expression.Body as MemberExpression;
            // Only a body that is directly a member access passes: x => x.Name gives "Name", but x
            // => (object)x.Id wraps the member in a Convert node and throws.
            if (memberAccess == null)
            {
                throw new InvalidOperationException("Expression must be a member expression");
            }
            return memberAccess.Member.Name;
        }

        /// <summary>
        /// Hack to evaluate an Expression.
        /// </summary>
        public static object Evaluate(this Expression expression)
        {
            if (expression == null)
                return null;

            switch (expression.NodeType)
            {
                case ExpressionType.Constant:
                    return ((ConstantExpression)expression).Value;
                case ExpressionType.MemberAccess:
                    var me = (MemberExpression)expression;
                    // A static member has no inner expression, so this yields null, which is the
                    // instance reflection takes for statics.
                    var value = Evaluate(me.Expression);
                    var fieldInfo = me.Member as FieldInfo;
                    if (fieldInfo != null)
                        return fieldInfo.GetValue(value);

                    var propertyInfo = me.Member as PropertyInfo;
                    if (propertyInfo != null)
                        return ((PropertyInfo)me.Member).GetValue(value, null);
                    // A member that is neither a field nor a property yields null.
                    return null;
                case ExpressionType.ArrayIndex:
                    var be = (BinaryExpression)expression;
                    // Index and array are evaluated separately; this node kind only occurs for
                    // single-dimensional arrays.
                    var idx = (int)Evaluate(be.Right);
                    var ary = (Array)Evaluate(be.Left);
                    return ary.GetValue(idx);
                case ExpressionType.Call:
                    var mce = (MethodCallExpression)expression;
                    var instance = Evaluate(mce.Object);
                    var args = new object[mce.Arguments.Count];
                    for (var i = 0; i < mce.Arguments.Count; i++)
                        args[i] = Evaluate(mce.Arguments[i]);
                    return mce.Method.Invoke(instance, args);
                // Other node kinds, such as arithmetic or lambdas, yield null rather than
                // throwing, so null cannot tell an unsupported node from a null value.
                default:
                    return null;
            }
        }
    }
}
