/*
 * Tracks symbol lookup tasks keyed by request ID. Set stores a task, Extract returns the task for
 * an ID as an Option, RemoveAllIf drops the tasks a predicate selects, and Get lists the held
 * tasks.
 */
using BRIRETO.Api.Contracts.Lookup.Request;
using System.Collections.Generic;
using System;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Lookup
{
    internal interface IPendingSymbolLookupTasks
    {
        IReadOnlyList<SymbolLookupTask> Get { get; }
        Option<SymbolLookupTask> Extract(SymbolLookupRequestID requestID);
        void Set(SymbolLookupRequestID criteriaId, SymbolLookupTask task);
        void RemoveAllIf(Func<SymbolLookupTask, bool> func);
        void Clear();
    }
}
