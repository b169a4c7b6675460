/*
 * Turns a symbol lookup request into an ID-tagged lookup, answered either from contracts already
 * held locally or by a message sent out, with results reported through a raised event. Execute
 * validates the request, takes a fresh ID, and merges that ID into an equal in-flight task when
 * one exists. Otherwise it chooses between a local answer and a remote query. Local answers are
 * raised through IApiInvoke.BeginInvoke rather than directly inside Request, and the ID is
 * returned to the caller in every non-throwing case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Contracts.Lookup.Validation;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Values.Contracts.Lookup;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal class RequestSymbolLookup : IRequestSymbolLookup
    {
        private readonly ILocalSymbolLookup _localSymbolLookup;
        private readonly IApiLog _log;
        private readonly IApiInvoke _apiInvoke;
        private readonly IRaiseSymbolLookupEvent _raiseSymbolLookupEvent;
        private readonly ISendMsg _sendMsg;
        private readonly IContracts _contracts;
        /// <summary>
        /// In-flight lookups stored by request ID; each task keeps the request it was created for,
        /// which Execute compares against to merge duplicates.
        /// </summary>
        private readonly IPendingSymbolLookupTasks _pending;
        /// <summary>
        /// Requests already answered locally; a request for which Contains is true is answered from
        /// local contracts with no pending task or message.
        /// </summary>
        private readonly ISymbolLookupRequestStore _lookupRequestStore;
        private readonly IGetNextSymbolLookupID _getNextSymbolLookupID;

        public RequestSymbolLookup(
            ILocalSymbolLookup localSymbolLookup,
            IApiInvoke apiInvoke,
            IRaiseSymbolLookupEvent raiseSymbolLookupEvent,
            ISendMsg sendMsg,
            IContracts contracts,
            IPendingSymbolLookupTasks pendingSymbolLookupTasks,
            ISymbolLookupRequestStore lookupRequestStore,
            IGetNextSymbolLookupID getNextSymbolLookupID,
            IApiLog log)
        {
            _localSymbolLookup = localSymbolLookup;
            _apiInvoke = apiInvoke;
            _raiseSymbolLookupEvent = raiseSymbolLookupEvent;
            _sendMsg = sendMsg;
            _contracts = contracts;
            _pending = pendingSymbolLookupTasks;
            _lookupRequestStore = lookupRequestStore;
            _getNextSymbolLookupID = getNextSymbolLookupID;
            _log = log;
        }

        /// <summary>
        /// Shorthand for an exact-match search on one symbol that asks for a single result.
        /// </summary>
        public SymbolLookupRequestID Request(string symbol)
        {
            return Request(new SymbolLookupRequestBuilder()
                .WithResultCount(1)
                .WithSymbol(symbol, TextSearchMode.Exact)
                .Build());
        }

        public SymbolLookupRequestID Request(SymbolLookupRequest symbolLookup)
        {
            if (symbolLookup == null)
                throw new ArgumentNullException(nameof(symbolLookup));

            return Execute(symbolLookup);
        }

        private SymbolLookupRequestID Execute(SymbolLookupRequest request)
        {
            // A validation error throws before an ID is taken, so invalid requests consume no ID
            // and nothing is sent.
            ValidateSymbolLookupCriteria.Validate(request)
                 .ThenIfAny(errors =>
                 {
                     throw new SymbolLookupCriteriaValidationException(errors.ToList());
                 });

            var requestID = _getNextSymbolLookupID.GetNext();

            // The duplicate search includes the result count, so the same symbol asked with counts
            // 1 and 5 creates two tasks. An exact match only records the new ID on the existing
            // task and sends nothing.
            _pending
                .Get
                .Find(task => SymbolLookupEquality.AreEqual(task.Request, request))
                .Match(
                    task => { task.AddIdentical(requestID); },
                    () =>
                    {
                        if (_lookupRequestStore.Contains(request))
                        {
                            // The local lookup runs inside the invoked callback, not at this
                            // point.
                            _apiInvoke.BeginInvoke(() => RaiseSymbolLookup(requestID,
                                _localSymbolLookup.Lookup(request)));
                        }
                        else if (request.Symbol != null &&
                                 request.Symbol.Mode == TextSearchMode.Exact &&
                                 request.BaseSymbol == null && request.Expression == null &&
                                 request.Description == null)
                        {
                            // Reached only for a plain exact-symbol search with no base symbol,
                            // description or expression; such a request can be answered locally
                            // when any contract matches.
                            var localContracts = _localSymbolLookup.Lookup(request);

                            if (localContracts.Any())
                            {
                                // Stored only when something was found, so a local miss goes to
                                // the remote query again each time it is asked.
                                _lookupRequestStore.Add(request);

                                _apiInvoke.BeginInvoke(() => RaiseSymbolLookup(requestID,
                                    localContracts));
                            }
                            else
                            {
                                // The task is stored before the message goes out, so an equal
                                // request made after this point joins it instead of sending again.
                                _pending.Set(requestID, new SymbolLookupTask(request));
                                _sendMsg.Send(SymbolLookupCriteriaMsgFuncs.ToMsg(request, requestID));
                            }
                        }
                        else
                        {
                            // Every other criteria combination, including a non-exact symbol
                            // search, always goes remote.
                            _pending.Set(requestID, new SymbolLookupTask(request));
                            _sendMsg.Send(SymbolLookupCriteriaMsgFuncs.ToMsg(request, requestID));
                        }
                    });

            return requestID;
        }

        private void RaiseSymbolLookup(SymbolLookupRequestID requestID, 
            IReadOnlyList<Contract> localContracts)
        {
            // Domain contracts are converted to their client form, and the list is built eagerly
            // so handlers receive a fixed list.
            var clientContracts = localContracts
                .Select(DomainToClientTransforms.ToClient)
                .ToList();

            _raiseSymbolLookupEvent.Raise(requestID, clientContracts);
        }
    }
}
