/*
 * Base for actions that place or adjust an order in response to a reference order, tracked by an
 * OrderTracker created on execute. On a reference fill, the dependent order is modified; once
 * FinalState holds, its filled amount is added to the reference and new orders are sent instead. A
 * reference that reaches a final state other than Completed calls Aborted, and stopping the
 * tracker runs the child actions.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.OrderStrategies.Values;
using BRIRETO.Domain.OrderStrategies.OrderActions;

namespace BRIRETO.Domain.OrderStrategies
{
	public abstract class SendDependentOrder : OrderAction
	{
		private readonly List<StrategyAction> _Actions;

		public override IEnumerable<StrategyAction> Actions => _Actions;

		protected void AddAction(StrategyAction action)
		{
			_Actions.Add(action);
		}

		public bool Activated => !Activate;

		/// <summary>
		/// Cleared after the first reference fill is handled, so Activated then reads true.
		/// </summary>
		protected volatile bool Activate = true;
		protected readonly string Reference;

		protected SendDependentOrder(string orderName, string reference, params StrategyAction[] actions)
			: base(orderName)
		{
			Reference = reference;
			_Actions = actions.NotNull().ToList();
		}

		private OrderTracker RefTracker;

		protected override void ExecuteImpl(IStrategyContext context, IStrategyOrder order)
		{
			RefTracker = new OrderTracker(context, Reference, RefOrderChanged, RefOrderFilled, Stopped);
		}

		bool Stopped(IStrategyContext context, IStrategyOrder refOrder)
		{
			context.Execute(Actions);
			return true;
		}

		protected virtual bool RefOrderFilled(IStrategyContext context, IStrategyOrder refOrder)
		{
			if (!FinalState(context, OrderName))
				ModifyOrder(context, OrderName, Activate);
			else
			{
				refOrder.DependentFilledQty += DependentFilledQty(context, OrderName);
				SendInitialOrders(context);
			}
			Activate = false;
			// Returning false keeps the tracker running across fills.
			return false;
		}

	    protected virtual bool RefOrderChanged(IStrategyContext context, IStrategyOrder refOrder)
		{
			if (refOrder.IsFinalState)
			{
				if (refOrder.State != OrderState.Completed)
					Aborted(context);
				// Any final reference state stops tracking, which then runs Actions through
				// Stopped.
				return true;
			}
			ModifyOrder(context, OrderName, false);
			return false;
		}

		protected void CancelOrder(IStrategyContext context, string name)
		{
			var order = context[name];
			if (order != null && !order.IsFinalState)
				context.CancelOrder(order);
		}

		protected abstract bool FinalState(IStrategyContext context, string orderName);
		protected abstract void ModifyOrder(IStrategyContext context, string orderName, bool activate);
		protected abstract int DependentFilledQty(IStrategyContext context, string orderName);
	}
}
