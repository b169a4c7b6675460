/*
 * Combines two strategy values with an arithmetic operator for any T. Get evaluates both operands
 * against the context, wraps them as constants, builds the binary expression from the nested Add,
 * Subtract, Multiply or Divide class, then compiles and invokes it. If T has no such operator, the
 * failure comes when the expression is built in Get, not at construction.
 */
using System;
using System.Linq.Expressions;

namespace BRIRETO.Domain.OrderStrategies
{
	public abstract class StrategyValueOperation<T> : StrategyValue<T>
	{
		private readonly StrategyValue<T> Left;

		private readonly StrategyValue<T> Right;

		protected abstract BinaryExpression OperationExpression(Expression left, Expression right);

		protected StrategyValueOperation(StrategyValue<T> left, StrategyValue<T> right)
		{
			Left = left;
			Right = right;
		}

		public sealed override T Get(IStrategyContext context)
		{
			var left = Expression.Constant(Left.Get(context));
			var right = Expression.Constant(Right.Get(context));
			var e = Expression.Lambda<Func<T>>(OperationExpression(left, right));
			// A new delegate is compiled on every Get because the operand values are baked in as
			// constants.
			var eval = e.Compile();
			return eval.Invoke();
		}


		public class Add : StrategyValueOperation<T>
		{
			public Add(StrategyValue<T> left, StrategyValue<T> right) : base(left, right)
			{
			}

			protected override BinaryExpression OperationExpression(Expression left, Expression right)
			{
				return Expression.Add(left, right);
			}
		}

		public class Subtract : StrategyValueOperation<T>
		{
			public Subtract(StrategyValue<T> left, StrategyValue<T> right) : base(left, right)
			{
			}

			protected override BinaryExpression OperationExpression(Expression left, Expression right)
			{
				return Expression.Subtract(left, right);
			}
		}

		public class Multiply : StrategyValueOperation<T>
		{
			public Multiply(StrategyValue<T> left, StrategyValue<T> right) : base(left, right)
			{
			}

			protected override BinaryExpression OperationExpression(Expression left, Expression right)
			{
				return Expression.Multiply(left, right);
			}
		}

		public class Divide : StrategyValueOperation<T>
		{
			public Divide(StrategyValue<T> left, StrategyValue<T> right) : base(left, right)
			{
			}

			protected override BinaryExpression OperationExpression(Expression left, Expression right)
			{
				// For integer T this truncates and throws on a zero divisor; for double it yields
				// infinity or NaN.
				return Expression.Divide(left, right);
			}
		}
	}
}
