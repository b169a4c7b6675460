using BRIRETO.Api.Traders.Categories;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using System.Collections.Generic;

namespace BRIRETO.Api.Traders
{
    public interface ITradersApi
    {
        /// <summary>
        /// Occurs when the properties of a trader have changed.
        /// </summary>
        event GFApiEventHandler<ConfigChangedEventArgs> TradersChanged;

        /// <summary>
        /// Occurs when an error was caused by a trader.
        /// </summary>
        event GFApiEventHandler<TraderErrorEventArgs> TraderError;

        ITraderCategoriesApi Categories { get; }

        /// <summary>
        /// Gets all traders on the current sub-server.
        /// </summary>
        IReadOnlyList<ITrader> Get();

        /// <summary>
        /// Gets a trader of the current sub-server by name.
        /// </summary>
        /// <param name="name">
        /// Name of the trader.
        /// </param>
        /// <returns>Trader object or null if a trader with such name doesn't exist.</returns>
        ITrader Get(string name);
    }
}
