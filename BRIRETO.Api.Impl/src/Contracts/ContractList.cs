/*
 * Stores contracts by ID and by symbol, links each contract with the one that has the same number
 * and the opposite pit flag, and serves a list sorted by SortKey. Add and Clear update both maps
 * and drop the cached sorted list, and Values rebuilds that list on its next read.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts
{
    internal class ContractList : Dictionary<ContractID, Contract>
    {
        private readonly IDictionary<string, Contract> _symbols = new Dictionary<string, Contract>();
        private IReadOnlyList<Contract> _sorted;

        public Option<Contract> Lookup(string symbol) => _symbols.Lookup(symbol);

        /// <summary>
        /// Built on first read and reused until the next Add or Clear clears it.
        /// </summary>
        public IReadOnlyList<Contract> Values => (_sorted ?? (_sorted = GetSorted()));

        public Option<Contract> GetContract(int contractID, bool pit) => this.Lookup(new ContractID(contractID, pit));


        internal void Add(Contract contract)
        {
            this[contract.ID] = contract;

            // Pairing works in both directions and whichever contract arrives second does it. For
            // example, adding contract 42 with pit false finds an existing 42 with pit true, and
            // each is set as the other's pair.
            GetContract(contract.ID.Value, !contract.IsPit).IfSome(pc => { pc.SetPairedContract(contract); contract.SetPairedContract(pc); });

            _symbols[contract.Symbol] = contract;
            // Drops the cached order so the next Values read includes this contract.
            _sorted = null;
        }

        internal void Clear()
        {
            base.Clear();
            _symbols.Clear();
            _sorted = null;
        }

        private IReadOnlyList<Contract> GetSorted()
        {
            var result = new List<Contract>(Count);
            result.AddRange(base.Values);
            result.Sort(Compare);
            return result;
        }

        private static int Compare(Contract left, Contract right) => left.SortKey.CompareTo(right.SortKey);
    }
}
