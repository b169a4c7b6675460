/*
 * Holds shared state for pairing methods: the position container, the contract being paired and a
 * delegate supplying the options P&L mode. OpenPosition creates a new position for the contract's
 * position contract. It appends the position to that contract's history list in the container,
 * creating the list on first use. It then makes the position the current open one, replacing any
 * earlier entry.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Impl.Utils.Structures;
using BRIRETO.Api.Options;

namespace BRIRETO.Api.Impl.FuturesPairer
{
    internal class PairingMethodBase
    {
        protected readonly Contract Contract;

        /// <summary>
        /// Not called here; it is handed on to every Position that OpenPosition creates.
        /// </summary>
        private readonly Func<OptionsPLCalculationMode> _getPLMode;

        protected readonly DetailedPositionList Container;

        protected PairingMethodBase (DetailedPositionList container, Contract contract, Func<OptionsPLCalculationMode> getPLMode)
        {
            Container = container;
            Contract = contract;
            _getPLMode = getPLMode;
        }

        protected Account Account
        {
            get { return Container.Account; }
        }

        protected Position OpenPosition ()
        {
            Position pos = new Position(Account, Contract.PositionContract, true, _getPLMode);
            // A null result means the contract has no list yet, so one is created and registered
            // below.
            IList<Position> posList = Container[pos.Contract];
            if (posList == null)
            {
                posList = new List<Position>();
                Container.Add(pos.Contract, posList);
            }
            posList.Add(pos);
            // Overwrites any existing entry, so later OpenPositions lookups find this new
            // position.
            Container.OpenPositions[pos.Contract] = pos;
            return pos;
        }
    }
}
