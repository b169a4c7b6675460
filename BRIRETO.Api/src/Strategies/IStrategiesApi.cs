using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Utils;
using System.Collections.Generic;

namespace BRIRETO.Api.Strategies
{
    public interface IStrategiesApi
    {
        /// <summary>
        /// Occurs when a strategy order has been accepted by the server, but no response was made to the sender
        /// </summary>
        event GFApiEventHandler<StrategyConfirmedEventArgs> StrategyConfirmed;

        /// <summary>
        /// Occurs when a whole multi-order strategy has been initially confirmed by the server
        /// </summary>
        event GFApiEventHandler<StrategyStartedEventArgs> StrategyStarted;

        /// <summary>
        /// Occurs when a multi-order strategy has reached a final state
        /// </summary>
        event GFApiEventHandler<StrategyStoppedEventArgs> StrategyStopped;

        /// <summary>
        /// Occurs when a strategy order has changed on server side.
        /// </summary>
        event GFApiEventHandler<StrategyChangedEventArgs> StrategyChanged;

        /// <summary>
        /// Gets strategy templates.
        /// </summary>
        IReadOnlyList<StrategyTemplate> GetTemplates();

        /// <summary>
        /// Gets a list of tracked strategies.
        /// </summary>
        IReadOnlyList<Strategy> Get();

        /// <summary>
        /// Gets the default strategy params for the given <paramref name="type"/>.
        /// </summary>
        IStrategyParams GetDefaultStrategyParams(string type);

        /// <summary>
        /// Sends an order draft from the order draft API and defines the "container"
        /// strategy to use in order to modify that order draft by the backend.
        /// The modification of the order draft includes, but is not limited to, variating order details like, e.g., order type, or prices etc.
        /// </summary>
        /// <param name="type">
        /// The container strategy to trigger for the order modification.
        /// </param>
        /// <param name="parameters">
        /// The strategy params sent to the backend
        /// </param>
        /// <param name="orderDraft">
        /// The order draft which is going to be modified by the strategy.
        /// </param>
        StrategyID Start(string type, IReadOnlyList<IStrategyParam> parameters, OrderDraft orderDraft);

        /// <summary>
        /// Stops the given server algo by ID.
        /// </summary>
        /// <param name="strategyID">
        /// The algo ID number.
        /// </param>
        void Stop(StrategyID strategyID);
    }
}
