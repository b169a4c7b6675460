/*
 * Makes BasicExitPosition the exit action of SimpleExitStrategy, passing the position, the
 * inherited ExitComment and the result actions.
 */
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Domain.OrderStrategies;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    public class BasicExitStrategy : SimpleExitStrategy
    {
        protected override StrategyAction ExitAction(IPositionWrapper position, params StrategyAction[] resultActions)
        {
            return new BasicExitPosition(position, ExitComment, resultActions);
        }
    }
}
