using BRIRETO.Api.Orders;
using BRIRETO.Api.Traders.Categories;
using BRIRETO.Api.Users;
using System.Collections.Generic;

namespace BRIRETO.Api.Traders
{
    public interface ITrader
    {
        /// <summary>
        /// Gets the unique identifier of this trader.
        /// </summary>
        UserID ID { get; }

        /// <summary>
        /// Gets the name of this trader.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the contact address of this user.
        /// </summary>
        string Contact { get; }

        /// <summary>
        /// Gets the orders this trader has made.
        /// </summary>
        IReadOnlyList<IOrder> Orders { get; }

        /// <summary>
        /// Gets the trader category this trader is associated with.
        /// </summary>
        TraderCategory Category { get; }

        /// <summary>
        /// Gets the properties of this trader.
        /// </summary>
        IReadOnlyDictionary<string, string> Properties { get; }
    }
}
