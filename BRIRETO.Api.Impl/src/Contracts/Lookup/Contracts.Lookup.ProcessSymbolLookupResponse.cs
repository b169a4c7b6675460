/*
 * Completes a symbol lookup when the server replies. The reply is matched to its pending task, and
 * the request is recorded in the request store. The returned contracts are stored, and the lookup
 * is then rerun locally over all held contracts. The same result list is raised for the original
 * request ID and for every identical request ID gathered under the task.
 */
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Msgs.Contracts.Base;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal class ProcessSymbolLookupResponse : IProcessSymbolLookupResponse
    {
        private readonly IRaiseSymbolLookupEvent _raiseSymbolLookupEvent;
        private readonly IStoreContracts _storeContracts;
        private readonly IPendingSymbolLookupTasks _pendingSymbolLookupTasks;
        private readonly ISymbolLookupRequestStore _lookupRequestStore;
        private readonly ILocalSymbolLookup _localSymbolLookup;

        public ProcessSymbolLookupResponse(IRaiseSymbolLookupEvent raiseSymbolLookupEvent, IStoreContracts storeContracts, IPendingSymbolLookupTasks pendingSymbolLookupTasks, 
            ISymbolLookupRequestStore lookupRequestStore, ILocalSymbolLookup localSymbolLookup)
        {
            _raiseSymbolLookupEvent = raiseSymbolLookupEvent;
            _storeContracts = storeContracts;
            _pendingSymbolLookupTasks = pendingSymbolLookupTasks;
            _lookupRequestStore = lookupRequestStore;
            _localSymbolLookup = localSymbolLookup;
        }

        public LanguageExt.Unit Process(SymbolLookupResponseMsg symbolLookupResponseMsg)
        {
            // If the message has no original request ID, or no pending task is found for it, the
            // response is dropped and nothing is stored or raised.
            return LanguageExt.Prelude.Optional(symbolLookupResponseMsg.OriginalRequestID)
                .Map(SymbolLookupRequestID.Create)
                .Bind(id => _pendingSymbolLookupTasks.Extract(id))
                .IfSome(task =>
                {
                    _lookupRequestStore.Add(task.Request);

                    // Contracts must be stored before the local lookup below, or the lookup would
                    // not see the contracts this response just delivered.
                    _storeContracts.Store(symbolLookupResponseMsg.BaseContracts.NotNull(), symbolLookupResponseMsg.Contracts.NotNull());

                    // Built once and shared by every event raised below.
                    var result = _localSymbolLookup.Lookup(task.Request).Select(c => c.ToClient()).ToList();

                    // The original ID comes first, so its event is raised before those of the
                    // identical requests.
                    SymbolLookupRequestID.Create(symbolLookupResponseMsg.OriginalRequestID).AsList()
                        .Concat(task.IdenticalRequestIDs)
                        .ForEach(requestID =>
                        {
                            _raiseSymbolLookupEvent.Raise(requestID, result);
                        }
                        );
                });
        }
    }
}
