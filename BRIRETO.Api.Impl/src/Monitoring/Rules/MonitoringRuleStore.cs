/*
 * Keeps the locally known monitoring rules in one double-keyed dictionary, indexed by both ID and
 * name. Lookups by either key return the same rule, so additions and removals have to supply both
 * keys together.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils.Structures;
using BRIRETO.Api.Internal.Monitoring.Rules;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal class MonitoringRuleStore : IMonitoringRules
    {
        private readonly DoubleKeyedDictionary<MonitoringRuleID, string, MonitoringRule> _rules =
            new DoubleKeyedDictionary<MonitoringRuleID, string, MonitoringRule>();


        public IReadOnlyList<MonitoringRule> Get()
        {
            return _rules.Values.ToList();
        }

        public Option<MonitoringRule> Get(MonitoringRuleID id)
        {
            return _rules.Get(id);
        }

        public Option<MonitoringRule> Get(string name)
        {
            return _rules.Get(name);
        }

        public void Add(MonitoringRule monitoringRule)
        {
            _rules.Add(monitoringRule.ID, monitoringRule.Name, monitoringRule);
        }

        public bool Contains(MonitoringRuleID id)
        {
            return _rules.ContainsKey(id);
        }

        public bool Contains(string name)
        {
            return Get(name).IsSome;
        }

        public void Clear()
        {
            _rules.Clear();
        }

        /// <summary>
        /// Looks the rule up first to learn its name, which the dictionary needs to drop the second
        /// key. The ID must be stored, because a missing one leaves no rule to read the name from.
        /// </summary>
        public void Remove(MonitoringRuleID id)
        {
            var rule = Get(id).ValueUnsafe();
            _rules.Remove(id, rule.Name);
        }
    }
}
