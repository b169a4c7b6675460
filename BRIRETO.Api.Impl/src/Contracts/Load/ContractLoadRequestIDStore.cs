/*
 * Hands out contract load request IDs from a shared counter: Interlocked.Increment gives
 * concurrent callers distinct values, starting at 1.
 */
using System.Threading;
using BRIRETO.Api.Contracts.Load.Request;

namespace BRIRETO.Api.Impl.Contracts.Load
{
	internal class ContractLoadRequestIDStore : IGetNextContractLoadRequestID
	{
		private int _id = 0;

		public ContractLoadRequestID GetNext() => ContractLoadRequestID.Create(Interlocked.Increment(ref _id));
	}
}
