/*
 * Holds symbol lookup tasks that are waiting for a server reply, keyed by request ID in a
 * SafeDictionary. A response claims its task through Extract. Tasks can also be listed, removed by
 * a predicate or cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Collections.Dictionaries;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal class PendingSymbolLookupTasks : IPendingSymbolLookupTasks
    {
        private readonly SafeDictionary<SymbolLookupRequestID, SymbolLookupTask> _pending = new SafeDictionary<SymbolLookupRequestID, SymbolLookupTask>();
        /// <summary>
        /// ToList returns a new list on each read, so callers iterate a copy and not the live
        /// dictionary.
        /// </summary>
        public IReadOnlyList<SymbolLookupTask> Get => _pending.LockedValues.ToList();

        public LanguageExt.Option<SymbolLookupTask> Extract(SymbolLookupRequestID requestID)
        {
            return _pending.ExtractSafe(requestID);
        }
        
        public void Set(SymbolLookupRequestID criteriaID, SymbolLookupTask task)
        {
            // The indexer replaces any task already stored under the same ID.
            _pending[criteriaID] = task;
        }
        
        public void RemoveAllIf(Func<SymbolLookupTask, bool> func)
        {
            _pending.RemoveAllIf(a => func(a));
        }
        
        public void Clear()
        {
            _pending.Clear();
        }
    }
}
