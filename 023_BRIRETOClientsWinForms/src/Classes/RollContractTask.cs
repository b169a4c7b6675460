/*
 * Rolls a contract to the next (forward) or previous expiration of the same base contract: loads
 * the base contract's contracts from the server, picks the nearest expiration after (or before)
 * the contract's own among those of the same kind (for an option: same put/call and strike), and
 * hands itself to the handler with RolledContract set (null when there is none or the load fails).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Criteria;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class RollContractTask
    {
        private readonly ITalriTia _client;
        private readonly bool _isForward;
        private readonly Action<RollContractTask> _handler;

        public RollContractTask(ITalriTia client, bool isForward, IContract contract, Action<RollContractTask> handler)
        {
            _client = client;
            _isForward = isForward;
            Contract = contract;
            _handler = handler;
        }

        public IContract Contract { get; }

        public IContract RolledContract { get; private set; }

        public async void Run()
        {
            try
            {
                var loaded = await ContractLoad.LoadAllPagesAsync(_client, new BaseContractIDCriterion(Contract.BaseContract.ID));
                RolledContract = Roll(Contract, loaded.Concat(Contract.BaseContract.Contracts ?? new IContract[0]), _isForward);
            }
            catch (Exception)
            {
                RolledContract = null;
            }
            _handler?.Invoke(this);
        }

        public static IContract Roll(IContract contract, IEnumerable<IContract> candidates, bool isForward) => candidates
            .Where(c => c != null && c.HasExpiration && !c.IsCompound && c.IsOption == contract.IsOption
                        && (!contract.IsOption || (c.IsPut == contract.IsPut && c.Strike.Equals(contract.Strike))))
            .Where(c => isForward ? c.ExpirationDate > contract.ExpirationDate : c.ExpirationDate < contract.ExpirationDate)
            .OrderBy(c => isForward ? c.ExpirationDate.Ticks : -c.ExpirationDate.Ticks)
            .FirstOrDefault();
    }
}
