using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Strategies;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BRIRETO.Api.Strategies
{
    /// <summary>
    ///     Describes a server strategy.
    /// </summary>
    public sealed class Strategy : IComparable
    {
        public Strategy(StrategyID id,
            string type,
            ServerStrategyState state,
            IOrder rootOrder,
            IReadOnlyList<IOrder> orders)
        {
            if (!GFEnum.IsDefined(state))
                throw new InvalidEnumArgumentException(nameof(state), (int)state, typeof(ServerStrategyState));

            ID = id ?? throw new ArgumentNullException(nameof(id));
            Type = type ?? throw new ArgumentNullException(nameof(type));
            State = state;
            RootOrder = rootOrder;
            Orders = orders ?? throw new ArgumentNullException(nameof(orders));
        }

        /// <summary>
        ///     Unique (for a server) strategy id.
        /// </summary>
        public StrategyID ID { get; }

        /// <summary>
        ///     Strategy type.
        /// </summary>
        public string Type { get; }

        /// <summary>
        ///     Represents strategies state.
        /// </summary>
        public ServerStrategyState State { get; }

        public IOrder RootOrder { get; }
        public IReadOnlyList<IOrder> Orders { get; }

        /// <summary>
        ///     Compares two instances of <see cref="Strategy"/> class.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>Result of comparing the strategy ids.</returns>
        public int CompareTo(object obj) => ID.CompareTo((obj as Strategy)?.ID);

        #region Methods

        public override bool Equals(object obj) => CompareTo(obj) == 0;

        public override int GetHashCode() => ID.GetHashCode();

        #endregion
    }
}
