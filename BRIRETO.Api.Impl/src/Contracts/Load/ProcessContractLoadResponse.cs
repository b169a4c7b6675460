using System.Linq;
using BRIRETO.Api.Contracts.Load.Request;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.Api.Msgs.Order.Received.Contracts;

namespace BRIRETO.Api.Impl.Contracts.Load
{
	/// <summary>
	///     Stores the contracts of a contract load response (those whose base contract is known) and
	///     hands them to the ContractLoadReceived event under the request's ID.
	/// </summary>
	internal class ProcessContractLoadResponse : IProcessContractLoadResponse
	{
		private readonly IStoreContracts _storeContracts;
		private readonly IRaiseContractLoadResponseEvent _raiseContractLoadResponseEvent;

		public ProcessContractLoadResponse(IStoreContracts storeContracts, IRaiseContractLoadResponseEvent raiseContractLoadResponseEvent)
		{
			_storeContracts = storeContracts;
			_raiseContractLoadResponseEvent = raiseContractLoadResponseEvent;
		}

		public void Process(ContractLoadResponseMsg msg)
		{
			var contracts = _storeContracts.Store(Enumerable.Empty<BaseContractMsg>(), msg.Contracts.NotNull());
			_raiseContractLoadResponseEvent.Raise(ContractLoadRequestID.Create(msg.OriginalRequestID),
				contracts.Select(c => c.ToClient()).ToList());
		}
	}
}
