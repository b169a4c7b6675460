/*
 * Wraps an API contract as the strategy-domain IContract that compound legs hand to strategy
 * rules. It copies the contract's identity, expiry, put flag, strike and tick size, plus the ID
 * and base symbol of its parent contract. FromContract builds every real instance; otherwise the
 * private constructor serves only FakeContract.
 */
using BRIRETO.Clients.WinForms.Values;
using BRIRETO.Domain.Strategies;
using BRIRETO.Domain.Strategies.Values;
using System;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal sealed class CompoundContract : IContract
    {
        /// <summary>
        /// Shared placeholder for legs with no contract: ID and ParentID stay 0 and both symbols
        /// are empty strings.
        /// </summary>
        internal static CompoundContract FakeContract = new CompoundContract();

        /// <inheritdoc />
        public int ID { get; private set; }

        /// <inheritdoc />
        public string BaseSymbol { get; private set; }

        /// <inheritdoc />
        public int ParentID { get; private set; }

        /// <inheritdoc />
        public string UnderlyingBaseSymbol { get; private set; }

        /// <inheritdoc />
        public ContractKind Kind => BRIRETO.Api.Values.Contracts.ContractKind.Option.ToStrategies();

        public DateTime ExpirationDate { get; private set; }
        public int ExpirationMonth { get; private set; }

        /// <inheritdoc />
        public bool Put { get; private set; }

        /// <inheritdoc />
        public double Strike { get; private set; }

        /// <inheritdoc />
        public double TickSize { get; private set; }

        private CompoundContract()
        {
            BaseSymbol = string.Empty;
            UnderlyingBaseSymbol = string.Empty;
        }

        public static CompoundContract FromContract(BRIRETO.Api.Contracts.IContract contract)
        {
            // Returns null rather than the placeholder; CompoundLeg.Contract substitutes
            // FakeContract itself.
            if (contract == null)
                return null;
            // A contract without a parent yields ParentID 0 and an empty UnderlyingBaseSymbol,
            // matching the placeholder's defaults.
            var underlyingContract = contract.ParentContract;
            return new CompoundContract()
            {
                ID = contract.ID.Value,
                BaseSymbol = contract.BaseSymbol,
                ParentID = underlyingContract?.ID.Value ?? 0,
                UnderlyingBaseSymbol = underlyingContract?.BaseSymbol ?? string.Empty,
                ExpirationMonth = contract.ExpirationMonth,
                ExpirationDate = contract.ExpirationDate,
                Put = contract.IsPut,
                Strike = contract.Strike,
                TickSize = contract.TickSize
            };
        }
    }
}
