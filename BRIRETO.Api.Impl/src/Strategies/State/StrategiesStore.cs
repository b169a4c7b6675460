/*
 * Keeps the current strategies in a map keyed by StrategyID and tracks MaxStrategyID, the highest
 * numeric ID seen by Set or Add. Clear, Replace and Update never lower that value. Set swaps in a
 * whole new map, Add inserts a new ID, Update overwrites or inserts, and Replace moves an entry to
 * a new ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Strategies;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Strategies.State
{
    internal class StrategiesStore : IStrategies
    {
        private IDictionary<StrategyID, Strategy> _strategies = new Dictionary<StrategyID, Strategy>();

        public int MaxStrategyID { get; private set; }

        public IReadOnlyList<Strategy> Get()
        {
            // Returns a new list, so later store changes do not alter what the caller holds.
            return _strategies.Values.ToList();
        }

        public Option<Strategy> Get(StrategyID strategyID)
        {
            return _strategies.Lookup(strategyID);
        }

        public void Set(IReadOnlyList<Strategy> strategies)
        {
            // ToDictionary throws on two strategies with the same ID; the previous map is then
            // kept.
            _strategies = strategies.ToDictionary(s => s.ID, s => s);
            if (_strategies.Any())
            {
                // Guarded by Any because Max throws on an empty sequence; with an old max of 10
                // and new IDs {3, 7} the value stays 10.
                MaxStrategyID = Math.Max(MaxStrategyID, _strategies.Keys.Max(id => id.Value));
            }
        }

        public void Add(Strategy strategy)
        {
            // Dictionary.Add throws when the ID is already stored; use Update to overwrite.
            _strategies.Add(strategy.ID, strategy);
            MaxStrategyID = Math.Max(MaxStrategyID, strategy.ID.Value);
        }

        public void Update(Strategy updated)
        {
            _strategies[updated.ID] = updated;
        }

        public void Replace(StrategyID oldStrategyID, Strategy updated)
        {
            // The old key is removed first, so a strategy whose ID changed is not kept twice.
            _strategies.Remove(oldStrategyID);
            _strategies[updated.ID] = updated;
        }

        public void Clear()
        {
            _strategies.Clear();
        }
    }
}
