/*
 * Read-only view of one account's position in one contract, split into two regions. The basic
 * region holds raw values: cost basis, market value, commissions, margins, the fill list and
 * dates. The normalized region adds display-ready values: a formatted symbol, long, short, net and
 * previous volume-price pairs, and several gain and P&L figures. Many amounts come in pairs, one
 * plain and one prefixed Currency, both as doubles. IPositionFill ties each position fill back to
 * its source IFill and to the position volume-price that preceded it.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Positions
{
    public interface IPosition
    {
        #region Basic Accessors

        bool IsDetailed { get; }

        IAccount Account { get; }

        IContract Contract { get; }

        double ContractSize { get; }

        double MarketValue { get; }

        double CurrencyMarketValue { get; }

        double CurrencyCostBasis { get; }

        double CostBasis { get; }

        IReadOnlyList<IPositionFill> Fills { get; }

        DateTime Date { get; }

        double RealizedCommissions { get; }

        double OpenCommissions { get; }

        double CurrencyMaintenanceMargin { get; }

        double MaintenanceMargin { get; }

        double CurrencyInitialMargin { get; }

        double InitialMargin { get; }

        DateTime CutOff { get; }

        #endregion Basic Accessors

        #region Normalized Accessors

        /// <summary>
        /// Prettified display name including separators and month and such
        /// </summary>
        string DisplayContractSymbol { get; }

        /// <summary>
        /// A second IContract beside Contract; nothing in this interface requires the two to be the
        /// same.
        /// </summary>
        IContract PositionContract { get; }

        double MarketPrice { get; }

        VolPrice Long { get; }

        VolPrice Short { get; }

        VolPrice Net { get; }

        VolPrice Prev { get; }

        double CurrencyNetGain { get; }

        double NetGain { get; }

        double CurrencyOTE { get; }

        double OTE { get; }

        double CurrencyGain { get; }

        double Gain { get; }

        double SettlePnL { get; }

        double CurrencySettlePnL { get; }

        double CurrencyHypoPnL { get; }

        double HypoPnL { get; }

        #endregion Normalized Accessors
    }

    public interface IPositionFill
    {
        int Quantity { get; }

        /// <summary>
        /// Kept next to the signed Quantity; the interface itself does not enforce any relation
        /// between the two values.
        /// </summary>
        int AbsQuantity { get; }

        double Price { get; }

        BRIRETO.Api.Orders.Fills.IFill SourceFill { get; }

        VolPrice SourcePreviousPosition { get; }
    }
}
