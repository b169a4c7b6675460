using System;
using System.Collections.Generic;
using BRIRETO;
using LanguageExt;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Msgs.Monitoring;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal class MonitoringRuleActions : IMonitoringRuleActions
    {
        private readonly Dictionary<string, Action<MonitoringActionResult>> _pendingRuleChanges = new Dictionary<string, Action<MonitoringActionResult>>();

        public void Add(string internalID, Option<Action<MonitoringActionResult>> onCompletion)
        {
            onCompletion.IfSome(action => _pendingRuleChanges[internalID] = action);
        }

        /// <summary>
        /// Removes the action, if any, associated with the specified pending rule internal ID.
        /// </summary>
        /// <returns>The associated action, or None if not found.</returns>
        public Option<Action<MonitoringActionResult>> Extract(string internalID)
        {
            return _pendingRuleChanges.Lookup(internalID).Do(a => _pendingRuleChanges.Remove(internalID));
        }
    }
}
