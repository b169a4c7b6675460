using System;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Tools;

namespace BRIRETO.Clients.WinForms.Classes
{
    /// <summary>
    /// Rolls a contract to the next (forward) or previous expiration of the same series (same base
    /// contract; for options the same strike and side) among the contracts the client holds, and
    /// hands the task to the handler; RolledContract stays null when there is none.
    /// </summary>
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

        public void Run()
        {
            if (Contract != null && _client.Connection.Aggregate.IsConnected)
            {
                var series = APITools.GetBrotherContracts(Contract).Where(c => c.HasExpiration).OrderBy(c => c.ExpirationDate).ToList();
                RolledContract = _isForward
                    ? series.FirstOrDefault(c => c.ExpirationDate > Contract.ExpirationDate)
                    : series.LastOrDefault(c => c.ExpirationDate < Contract.ExpirationDate);
            }
            _handler?.Invoke(this);
        }
    }
}
