/*
 * Tracks the contract lookups that order drafts start, so callers can ask whether any are still
 * running and cancel them all. A task that ResolveContracts returns is added to a list. Its
 * callback runs the handler and then removes that task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using LanguageExt;
using static BRIRETO.Api.Values.Contracts.Lookup.TextSearchMode;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class ContractResolver
    {
        public void ResolveContract(OrderDraftSerializable orderDraft, bool orNearest, Action<OrderDraftSerializable> handler)
        {
            orderDraft.ResolveContracts(orNearest, (od, task) =>
            {
                try
                {
                    handler(od);
                }
                finally
                {
                    // The removal sits in finally so that a throwing handler still takes its task
                    // out of the list, and InProgress stays accurate.
                    _lookingUpContracts.Remove(task);
                }
            })
                      .IfSome(task => _lookingUpContracts.Add(task));
        }

        public void StopAll()
        {
            if (!_lookingUpContracts.Any())
            {
                return;
            }

            // Each pending lookup is cancelled by its LookupId before the list is emptied.
            _lookingUpContracts.ForEach(task => Hub.Lookup.StopResolveContract(task.LookupId));

            _lookingUpContracts.Clear();
        }

        public bool InProgress => _lookingUpContracts.Any();

        private readonly List<ResolveContractTask> _lookingUpContracts = new List<ResolveContractTask>();
    }
}
