/*
 * Gives contract loading a single entry point. Request passes the request to the injected
 * requester and returns its ID. Subscriptions to ContractLoadReceived are attached to the injected
 * response event, so this class keeps no state of its own.
 */
using BRIRETO.Api.Contracts.Load;
using BRIRETO.Api.Contracts.Load.Request;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Contracts.Load
{
	internal class ContractLoadApi : IContractLoadApi
	{
		/// <summary>
		/// The custom add and remove pass handlers straight through, so the response event object
		/// raises them and nothing is stored here.
		/// </summary>
		public event GFApiEventHandler<ContractLoadResponseEventArgs> ContractLoadReceived
		{
			add => _contractLoadResponseEvent.ContractLoadReceived += value;
			remove => _contractLoadResponseEvent.ContractLoadReceived -= value;
		}

		public ContractLoadApi(IRequestContractLoad requestContractLoad, IContractLoadResponseEvent contractLoadResponseEvent)
		{
			_requestContractLoad = requestContractLoad;
			_contractLoadResponseEvent = contractLoadResponseEvent;
		}

		public ContractLoadRequestID Request(ContractLoadRequest request) => _requestContractLoad.Request(request);

		private readonly IRequestContractLoad _requestContractLoad;
		private readonly IContractLoadResponseEvent _contractLoadResponseEvent;
	}
}
