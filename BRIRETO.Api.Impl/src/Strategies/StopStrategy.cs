/*
 * Requests a stop for a stored strategy. An unknown ID throws InvalidOperationException. A
 * strategy whose state is at or above Active and that is not already Stopping or Terminated is
 * stored again with state Stopping, and then a stop message is sent. Any other state is a silent
 * no-op, so repeated Stop calls send only one message.
 */
using System;
using BRIRETO.Api.Impl.Strategies.State;
using BRIRETO.Api.Msgs.Order.Sent.Strategies;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Impl.Strategies
{
    internal class StopStrategy : IStopStrategy
    {
        private readonly IStrategies _strategies;
        private readonly Messages.ISendMsg _sendMsg;

        public StopStrategy(IStrategies strategies, Messages.ISendMsg sendMsg)
        {
            _strategies = strategies;
            _sendMsg = sendMsg;
        }

        public void Stop(StrategyID strategyID)
        {
            _strategies.Get(strategyID).Match(
                Stop,
                () => throw new InvalidOperationException($"No strategy with ID {strategyID}"));
        }

        private void Stop(Strategy strategy)
        {
            // The >= test relies on the ordering of ServerStrategyState values; states ordered
            // below Active are left unchanged and nothing is sent.
            if (strategy.State >= ServerStrategyState.Active && !IsStopping(strategy))
            {
                // Strategy is immutable, so the state change is a new instance that copies every
                // other field.
                var stopping = new Strategy(
                    strategy.ID,
                    strategy.Type,
                    ServerStrategyState.Stopping,
                    strategy.Params,
                    strategy.RootOrder,
                    strategy.Orders
                );
                // Once stored as Stopping, a second call fails the IsStopping check and sends
                // nothing more.
                _strategies.Update(stopping);
                _sendMsg.Send(new StopStrategyMsg { ID = strategy.ID.Value });
            }
        }

        private bool IsStopping(Strategy strategy)
        {
            return strategy.State == ServerStrategyState.Terminated || strategy.State == ServerStrategyState.Stopping;
        }
    }
}
