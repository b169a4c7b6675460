/*
 * Holds one account's average positions keyed by contract, and creates and registers new positions
 * that share that account and the P/L mode delegate.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Domain.Options.Greeks;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Options;

namespace BRIRETO.Api.Impl.Positions
{
    internal class AvgPositionList : Dictionary<Contract, Position>
    {
        private readonly Account _account;
        private readonly Func<OptionsPLCalculationMode> _getPLMode;
        
        internal AvgPositionList(Account account, Func<OptionsPLCalculationMode> getPLMode)
        {
            _account = account;
            _getPLMode = getPLMode;
        }

        public Position AddNew(Contract contract)
        {
            var position = new Position(_account, contract, false, _getPLMode);
            // Keyed by the new position's Contract; Add throws if that contract already has an
            // entry.
            Add(position.Contract, position);
            return position;
        }
    }
}
