/*
 * Holds the strategy templates keyed by their Type string. Set replaces the whole map, and
 * ToDictionary throws if two templates share a type. A lookup returns None for an unknown name;
 * StartStrategy turns that into an ArgumentException, and StrategiesApi.GetDefaultStrategyParams
 * passes it through ValueUnsafe.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Strategies;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Strategies.State
{
    internal class StrategyTemplateStore : IStrategyTemplates
    {
        private IDictionary<string, StrategyTemplate> _templates = new Dictionary<string, StrategyTemplate>();

        public IReadOnlyList<StrategyTemplate> Get()
        {
            return _templates.Values.ToList();
        }

        public Option<StrategyTemplate> Get(string name)
        {
            return _templates.Lookup(name);
        }

        public void Set(IReadOnlyList<StrategyTemplate> templates)
        {
            _templates = templates.ToDictionary(t => t.Type, t => t);
        }
    }
}
