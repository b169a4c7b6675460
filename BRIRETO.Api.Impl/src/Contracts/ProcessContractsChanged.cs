/*
 * Reacts to a contracts-changed message by clearing the symbol lookup request store; the message's
 * content is not read.
 */
namespace BRIRETO.Api.Impl.Contracts {
	using  Lookup;
	using  Msgs.Order.Received.Contracts;

	internal class ProcessContractsChanged : IProcessContractsChanged {
		private readonly ISymbolLookupRequestStore _symbolLookupRequestStore;

		public ProcessContractsChanged(ISymbolLookupRequestStore symbolLookupRequestStore) {
			_symbolLookupRequestStore = symbolLookupRequestStore;
		}
		
		public void Process(ContractsChangedMsg contractsChangedMsg) {
			_symbolLookupRequestStore.Clear();
		}
	}
}
