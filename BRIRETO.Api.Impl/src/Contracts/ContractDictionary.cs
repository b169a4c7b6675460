/*
 * Stores contracts by ID and keeps a second index by symbol, and lazily builds a list sorted by
 * SortKey. Add and Clear keep both indexes in step and drop the cached sorted list so it is
 * rebuilt on the next read.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Domain.Common;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts
{
    internal class ContractDictionary : Dictionary<ContractID, Contract>
    {
        private readonly IDictionary<string, Contract> _symbols = new Dictionary<string, Contract>();
        private IReadOnlyList<Contract> _sorted;

        /// <summary>
        /// Hides the base Values so callers get contracts in SortKey order; the list is rebuilt
        /// only after Add or Clear.
        /// </summary>
        public new IReadOnlyList<Contract> Values => _sorted ?? (_sorted = GetSorted());

        public Option<Contract> Lookup(string symbol) => _symbols.Lookup(symbol);

        /// <summary>
        /// Replaces any earlier contract with the same ID or symbol.
        /// </summary>
        internal void Add(Contract contract)
        {
            this[contract.ID] = contract;
            _symbols[contract.Symbol] = contract;
            _sorted = null;
        }

        internal new void Clear()
        {
            base.Clear();
            _symbols.Clear();
            _sorted = null;
        }

        private IReadOnlyList<Contract> GetSorted()
        {
            var list = new List<Contract>(base.Values);
            list.Sort(Compare);
            return list;
        }

        /// <summary>
        /// Sorts by the contract's SortKey, not by ID.
        /// </summary>
        private static int Compare(Contract left, Contract right) => left.SortKey.CompareTo(right.SortKey);
    }
}
