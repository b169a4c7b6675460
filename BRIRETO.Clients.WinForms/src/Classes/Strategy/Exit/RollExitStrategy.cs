/*
 * An exit strategy that rolls a position. It hands the base ExitAction a RollPosition placed ahead
 * of the caller's result actions, so a market order of the same net size can be sent on the new
 * contract.
 */
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Domain.OrderStrategies;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    public class RollExitStrategy : BasicExitStrategy
    {
        private readonly IContract _newContract;

        public RollExitStrategy(IContract newContract)
        {
            _newContract = newContract;
        }

        protected override StrategyAction ExitAction(IPositionWrapper position, params StrategyAction[] resultActions)
        {
            return base.ExitAction(position, new StrategyAction[] { new RollPosition(position, _newContract) }.Concat(resultActions).ToArray());
        }
    }
}
