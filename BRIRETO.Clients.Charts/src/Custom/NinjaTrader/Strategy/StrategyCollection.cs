/*
 * Adds two lookups to a strategy collection: by identifier, or by an order that a strategy holds.
 * FindByOrder builds a new collection of matches and leaves this one unchanged.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy
{
    public class StrategyCollection : NTCollectionT<StrategyBase>
    {
        public StrategyBase FindById(string strategyId)
        {
            return FindBy(strategy => strategyId == strategy.Id);
        }

        /// <summary>
        ///     Returns strategies that contain references to the specified order.
        /// </summary>
        public StrategyCollection FindByOrder(Order order)
        {
            // A fresh collection is always returned, so callers get an empty one rather than null
            // when nothing matches.
            StrategyCollection strategies = new StrategyCollection();

            for (int i = 0; i < Count; i++)
            {
                StrategyBase strategy = this[i];
                for (int j = 0; j < strategy.Orders.Count; j++)
                {
                    // Orders match by OrderId alone, and there is no break, so a strategy holding
                    // two orders with that id is added twice.
                    if (strategy.Orders[j].OrderId == order.OrderId)
                        strategies.Add(strategy);
                }
            }

            return strategies;
        }
    }
}
