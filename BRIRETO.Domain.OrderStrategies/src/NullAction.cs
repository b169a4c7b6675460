/*
 * A strategy action that does nothing: Execute and SendInitialOrders are empty, and it has no
 * child actions.
 */
using System.Collections.Generic;

namespace BRIRETO.Domain.OrderStrategies
{
	public class NullAction: StrategyAction
	{
		public override void Execute(IStrategyContext context)
		{
		}

		public override IEnumerable<StrategyAction> Actions => new List<StrategyAction>();

		public override void SendInitialOrders(IStrategyContext context)
		{
			
		}
	}
}
