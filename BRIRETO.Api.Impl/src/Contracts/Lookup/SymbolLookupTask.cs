/*
 * Pairs one symbol lookup request with the IDs of other requests recorded as identical to it.
 * AddIdentical appends in call order, and IdenticalRequestIDs exposes the same list read-only.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts.Lookup.Request;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
	internal class SymbolLookupTask
	{
		public SymbolLookupRequest Request { get; }
		public IReadOnlyList<SymbolLookupRequestID> IdenticalRequestIDs => _identicalRequestIDs;

		public SymbolLookupTask(SymbolLookupRequest request)
		{
			Request = request;
		}

		public void AddIdentical(SymbolLookupRequestID requestID) => _identicalRequestIDs.Add(requestID);

		private readonly List<SymbolLookupRequestID> _identicalRequestIDs = new List<SymbolLookupRequestID>();
	}
}
