/*
 * Decides which contracts count as updatable, both locally through Test and as a server symbol
 * lookup request built by CreateServerCriteria. Both apply the same contract-kind rule and the
 * same "future or CME exchange" condition, so a change to one should be mirrored in the other.
 */
using System.Collections.Generic;

using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Filtering.Filters;

using ContractKind = BRIRETO.Api.Values.Contracts.ContractKind;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class ContractUpdatableFilter : Filter<BRIRETO.Api.Contracts.IContract>
    {
        /// <summary>
        /// Relies on the numeric order of ContractKind: every kind whose value is below MEC passes,
        /// and Mortgage passes as the one exception at or above it.
        /// </summary>
        private static bool UpdatableContractKind(ContractKind contractKind) => (int)contractKind < (int)ContractKind.MEC || contractKind == ContractKind.Mortgage;

        /// <summary>
        /// A contract passes when its base contract's kind passes and it is either a future or
        /// listed on the exchange named CME; a null Exchange makes the name test false, leaving
        /// only the future check.
        /// </summary>
        public override bool Test(BRIRETO.Api.Contracts.IContract item) =>
            UpdatableContractKind(item.BaseContract.ContractKind) && (item.Type == ContractType.Future || item.Exchange?.Name == "CME");

        public static UISymbolLookupRequest CreateServerCriteria()
        {
            // Enumerates every ContractKind value and keeps those that pass the same predicate
            // Test uses.
            var ck = new List<ContractKind>(GFEnum<ContractKind>.GetValues()).FindAll(UpdatableContractKind);

            // The nested Or expresses the same either/or as Test: matching kinds of type Future,
            // or matching kinds on the CME exchange.
            return new UISymbolLookupRequest
            {
                Criteria = new UISymbolLookupCriteria
                {
                    ContractKinds = ck,
                    ContractType = ContractType.Future,
                    Or = new UISymbolLookupCriteria
                    {
                        ContractKinds = ck,
                        Exchange = Global.Client.Exchanges.Get("CME")
                    }
                }
            };
        }
    }
}
