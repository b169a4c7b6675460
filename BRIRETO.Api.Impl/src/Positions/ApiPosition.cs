/*
 * Wraps an internal position as the client-facing position type and forwards every value to the
 * wrapped instance on each read. Figures are never snapshotted, so two reads may differ.
 * Contracts, the account and fills are converted to client types through ToClient at access time,
 * and equality and hashing use only the position ID.
 */
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Positions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Api.Impl.Positions
{
    internal class ApiPosition : BRIRETO.Api.Positions.IPosition
    {
        private readonly Impl.Positions.IPosition _backing;
        public PositionID ID => _backing.ID;
        public BRIRETO.Api.Contracts.IContract Contract => _backing.Contract.ToClient();
        public BRIRETO.Api.Contracts.IContract PositionContract => _backing.PositionContract.ToClient();
        public BRIRETO.Api.Accounts.IAccount Account => _backing.Account.ToClient();
        public double CostBasis => _backing.CostBasis;
        public double CurrencyCostBasis => _backing.CurrencyCostBasis;
        public double MarketValue => _backing.MarketValue;
        public double CurrencyMarketValue => _backing.CurrencyMarketValue;
        /// <summary>
        /// Builds and converts a new list on every access, so the returned list does not track
        /// fills added afterwards.
        /// </summary>
        public IReadOnlyList<IPositionFill> Fills
            => _backing.Fills.NotNull().Select(DomainToClientTransforms.ToClient).ToList();
        public double RealizedCommissions => _backing.RealizedCommissions;
        public double OpenCommissions => _backing.OpenCommissions;
        public Api.Positions.VolPrice Net => _backing.Net;
        public Api.Positions.VolPrice Long => _backing.Long;
        public Api.Positions.VolPrice Short => _backing.Short;
        public Api.Positions.VolPrice Prev => _backing.Prev;
        public double OTE => _backing.OTE;
        public double CurrencyOTE => _backing.CurrencyOTE;
        public double Gain => _backing.Gain;
        public double NetGain => _backing.NetGain;
        public double CurrencyGain => _backing.CurrencyGain;
        public double CurrencyNetGain => _backing.CurrencyNetGain;
        public double SettlePnL => _backing.SettlePnL;
        public double CurrencySettlePnL => _backing.CurrencySettlePnL;
        public double HypoPnL => _backing.HypoPnL;
        public double CurrencyHypoPnL => _backing.CurrencyHypoPnL;
        public double MarketPrice => _backing.MarketPrice;
        public string DisplayContractSymbol => _backing.DisplayContractSymbol;
        public bool IsDetailed => _backing.IsDetailed;
        public double ContractSize => _backing.ContractSize;
        public double InitialMargin => _backing.InitialMargin;
        public double MaintenanceMargin => _backing.MaintenanceMargin;
        public double CurrencyInitialMargin => _backing.CurrencyInitialMargin;
        public double CurrencyMaintenanceMargin => _backing.CurrencyMaintenanceMargin;
        public DateTime Date => _backing.Date;
        public DateTime CutOff => _backing.CutOff;

        public ApiPosition(Impl.Positions.IPosition backing)
        {
            // A null backing is rejected up front because every member dereferences it.
            if (backing == null)
                throw new ArgumentNullException(nameof(backing));
            this._backing = backing;
        }

        public override bool Equals(object obj)
        {
            // Objects that are not ApiPosition, including null, are never equal.
            var other = obj as ApiPosition;
            if (other == null) {
                return false;
            }
            // Compares IDs only, so two wrappers over the same backing position are equal.
            return _backing.ID == other.ID;
        }

        public override int GetHashCode()
        {
            // Hashes the same ID that Equals compares, keeping the two consistent for dictionaries
            // and sets.
            return _backing.ID.GetHashCode();
        }
    }
}
