/*
 * Immutable snapshot of a server-side strategy: ID, type, parameters, optional root order, state
 * and child orders keyed by OrderID. Changes are made by building a new instance and storing it,
 * as StopStrategy does when it moves a strategy to Stopping. StartStrategy always supplies a root
 * order and an empty order map.
 */
using System.Collections.Generic;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Strategies;
using LanguageExt;

namespace BRIRETO.Api.Impl.Strategies
{
    internal class Strategy 
    {
        public StrategyID ID { get; }

        public string Type { get; }

        public IStrategyParams Params { get; }

        public Option<Order> RootOrder { get; }

        public ServerStrategyState State { get; }

        public IReadOnlyDictionary<OrderID, Order> Orders { get; }

        /// <summary>
        /// Assigns values as given, with no checks, so nulls are stored unchanged.
        /// </summary>
        internal Strategy(
            StrategyID id, 
            string strategyType, 
            ServerStrategyState state,
            IStrategyParams strategyParams,
            Option<Order> rootOrder,
            IReadOnlyDictionary<OrderID, Order> orders)
        {
            ID = id;
            Type = strategyType;
            State = state;
            RootOrder = rootOrder;
            Orders = orders;
            Params = strategyParams;
        }
    }
}
