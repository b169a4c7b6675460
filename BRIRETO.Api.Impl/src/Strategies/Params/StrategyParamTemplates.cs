/*
 * Looks up parameter templates by name after passing both stored and requested names through
 * StrategyParam.NormalizeName.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Strategies.Params;

namespace BRIRETO.Api.Impl.Strategies.Params
{
    internal class StrategyParamTemplates : IStrategyParamTemplates
    {
        internal StrategyParamTemplates() : this(new List<IStrategyParamTemplate>())
        {
        }

        internal StrategyParamTemplates(IReadOnlyList<IStrategyParamTemplate> paramTemplates)
        {
            // ToDictionary throws when two templates normalize to the same name.
            _params = paramTemplates.ToDictionary(template => StrategyParam.NormalizeName(template.Name), template => template);
        }

        public IReadOnlyList<IStrategyParamTemplate> Get()
        {
            // Returns a new list on each call, so changes to it do not affect the lookup.
            return _params.Values.ToList();
        }

        public IStrategyParamTemplate Get(string paramName)
        {
            // The dictionary indexer throws KeyNotFoundException for an unknown name.
            return _params[StrategyParam.NormalizeName(paramName)];
        }

        public IEnumerator<IStrategyParamTemplate> GetEnumerator()
        {
            return _params.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private readonly IDictionary<string, IStrategyParamTemplate> _params;
    }
}
