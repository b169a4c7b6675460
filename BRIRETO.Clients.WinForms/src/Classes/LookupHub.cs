/*
 * Resolves trading contracts by symbol through the client's lookup API and calls back with the
 * first match or null. Tasks wait in _resolveContracts, keyed by request ID, until the
 * SymbolLookupReceived handler takes them out. Initialize must run first so that those responses,
 * and disconnects, are handled. When an exact symbol lookup returns nothing, one follow-up search
 * by base symbol runs before the handler gets null.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.WinForms.Controls;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class LookupHub
    {
        private readonly ITalriTia _client;

        public LookupHub(ITalriTia client)
        {
            _client = client;
        }

        public void Initialize()
        {
            // Without this subscription, pending tasks are never answered.
            _client.Contracts.Lookup.SymbolLookupReceived += TalriTia_OnSymbolLookupReceived;
            _client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
        }

        public void ResolveExactContract(string symbol, System.Action<IContract> handler)
        {
            ResolveExactContract(symbol, (contract, task) => handler(contract));
        }

        public Option<ResolveContractTask> ResolveContract(string symbol, string baseSymbol, System.Action<IContract> handler)
        {
            return ResolveContract(symbol, baseSymbol, (contract, task) => handler(contract));
        }

        /// <summary>
        /// Once the ID is removed, a later response finds no task and is ignored.
        /// </summary>
        public void StopResolveContract(SymbolLookupRequestID criteriaId)
        {
            _resolveContracts.Remove(criteriaId);
        }

        internal void ResolveExactContract(string symbol, System.Action<IContract, ResolveContractTask> handler)
        {
            // This path never sets a base symbol, so an empty result gives the handler null with
            // no fallback search.
            if (string.IsNullOrEmpty(symbol) || !_client.Connection.Aggregate.IsConnected) return;

            InitiateSymbolLookup(new ResolveContractTask(symbol, null, false, handler));
        }

        internal Option<ResolveContractTask> ResolveContract(string symbol, string baseSymbol, System.Action<IContract, ResolveContractTask> handler)
        {
            // Returns None when both symbols are null or when there is no connection, so no
            // request is sent.
            if ((symbol == null && baseSymbol == null) || !_client.Connection.Aggregate.IsConnected) return None;

            if (string.IsNullOrEmpty(baseSymbol)) baseSymbol = GetBaseNameFromSymbol.Get(symbol); // if baseSymbol is'nt defined, try to get it from symbol
            var task = new ResolveContractTask(symbol, baseSymbol, false, handler);

            // With no symbol, the base search is sent at once; otherwise the exact lookup is sent
            // and the base search is kept as the fallback.
            return (string.IsNullOrEmpty(symbol)
                       ? InitiateBaseSymbolLookup(task)
                       : InitiateSymbolLookup(task)).Map
                (
                    requestID =>
                    {
                        task.LookupId = requestID;
                        return task;
                    }); 
        }

        private void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs __)
        {
            //лучше IDEасом почистить все после дисконнекта
            _resolveContracts.Clear();
        }

        private Option<SymbolLookupRequestID> InitiateSymbolLookup(ResolveContractTask task)
        {
            SymbolLookupRequestID requestId = _client.Contracts.Lookup.BySymbol(task.Symbol);
            _resolveContracts[requestId] = task;

            return requestId;
        }

        private void TalriTia_OnSymbolLookupReceived(ITalriTia a, SymbolLookupEventArgs e)
        {
            // The task is removed before its handler runs, so each request ID is answered once.
            _resolveContracts.Lookup(e.RequestID).IfSome(
                task =>
                {
                    _resolveContracts.Remove(e.RequestID);
                    if (e.Contracts.Any())
                        task.Handler(e.Contracts.FirstOrDefault());
                    else if (!task.OrNearest && !string.IsNullOrEmpty(task.BaseSymbol))
                        InitiateBaseSymbolLookup(task).IfSome(id => { task.LookupId = id; });
                    else
                        task.Handler(null);
                });
        }

        private Option<SymbolLookupRequestID> InitiateBaseSymbolLookup(ResolveContractTask task)
        {
            // With no base symbol, the handler is passed to BeginInvoke on the InvokeControl
            // singleton and no request is sent.
            if (string.IsNullOrEmpty(task.BaseSymbol))
            {
                Singleton<InvokeControl>.Instance.BeginInvoke(task.Handler);
                return None;
            }

            // Set before the request goes out, so an empty base result gives null instead of
            // another search.
            task.OrNearest = true;
            SymbolLookupRequestID requestId = _client.Contracts.Lookup.ByCriteria(
                new SymbolLookupRequestBuilder()
                    .WithResultCount(1)
                    .WithBaseSymbol(task.BaseSymbol, TextSearchMode.StartsWith)
                    .Build());
            _resolveContracts[requestId] = task;
            return requestId;
        }

        /// <summary>
        /// Pending tasks by request ID; the disconnect handler clears it.
        /// </summary>
        private readonly Dictionary<SymbolLookupRequestID, ResolveContractTask> _resolveContracts = new Dictionary<SymbolLookupRequestID, ResolveContractTask>();
    }
}
