/*
 * Sets the generated result type to TResult and returns evaluation results as TResult, or
 * default(TResult) when the base returns null or another type.
 */
using System;

namespace BRIRETO.Clients.Charts.Expressions
{
    public class TypedExpression<TResult> : Expression
    {
        protected internal override Type ResultType
        {
            get { return typeof(TResult); }
        }

        public virtual new TResult Evaluate()
        {
            object res = base.Evaluate();
            return res is TResult ? (TResult)res : default(TResult);
        }

        /// <summary>
        /// Each conversion runs Evaluate again; an uninitialized BoolExpression converts to false.
        /// </summary>
        public static implicit operator TResult(TypedExpression<TResult> te)
        {
            return te.Evaluate();
        }
    }
}
