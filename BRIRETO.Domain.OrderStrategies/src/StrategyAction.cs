using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.OrderStrategies
{
	/// <summary>
	/// A step of a strategy: it acts on the context when executed and holds the steps that follow it.
	/// </summary>
	public abstract class StrategyAction
	{
		public abstract IEnumerable<StrategyAction> Actions { get; }

		public abstract void Execute(IStrategyContext context);

		public abstract void SendInitialOrders(IStrategyContext context);

		/// <summary>The orders this step and those below it place, for previews.</summary>
		public virtual IEnumerable<OrderItem> GetOrders(IStrategyContext context) =>
			Actions.NotNull().SelectMany(a => a.GetOrders(context)).ToList();

		/// <summary>The order this step depends on ended without being completed.</summary>
		public virtual void Aborted(IStrategyContext context)
		{
			foreach (var action in Actions.NotNull())
				action.Aborted(context);
		}
	}

	/// <summary>A step that waits for something and then runs its actions (Fire).</summary>
	public abstract class StrategyCondition : StrategyAction
	{
		private readonly List<StrategyAction> _actions;

		protected StrategyCondition(params StrategyAction[] actions)
		{
			_actions = actions.NotNull().ToList();
		}

		public override IEnumerable<StrategyAction> Actions => _actions;

		public void AddFirst(StrategyAction action) => _actions.Insert(0, action);

		public void AddLast(StrategyAction action) => _actions.Add(action);

		protected void Fire(IStrategyContext context)
		{
			context.Execute(_actions.ToList());
		}

		public override void SendInitialOrders(IStrategyContext context)
		{
			foreach (var action in _actions.ToList())
				action.SendInitialOrders(context);
		}
	}

	/// <summary>Listens to the context for a condition until stopped.</summary>
	public abstract class ConditionTracker
	{
		protected ConditionTracker(IStrategyContext context)
		{
			Context = context;
		}

		public IStrategyContext Context { get; set; }

		public abstract void Stop();
	}

	/// <summary>A step that acts on one named order of the context.</summary>
	public abstract class OrderAction : StrategyAction
	{
		public readonly string OrderName;

		protected OrderAction(string orderName)
		{
			OrderName = orderName;
		}

		public override void Execute(IStrategyContext context)
		{
			ExecuteImpl(context, context[OrderName]);
		}

		/// <param name="order">the named order, null while the context has none</param>
		protected abstract void ExecuteImpl(IStrategyContext context, IStrategyOrder order);

		public override string ToString() => $"{GetType().Name} {OrderName}";
	}
}
