/*
 * Stores strategy parameters in a dictionary keyed by upper-cased name, which makes lookup
 * case-insensitive. Get returns an Option, the interface Get unwraps it to null when the name is
 * absent, and GetQualified walks dotted paths through each parameter's Children.
 */
namespace BRIRETO.Api.Impl.Strategies.Params
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using BRIRETO.Api.Strategies.Params;
    using LanguageExt; // Option<T>
    using LanguageExt.UnsafeValueAccess; // ValueUnsafe()

    internal class StrategyParams : IStrategyParams
    {
        private readonly IDictionary<string, IStrategyParam> _params;

        public int Count => _params.Count;

        internal StrategyParams()
            : this(Enumerable.Empty<IStrategyParam>())
        {
        }

        internal StrategyParams(IEnumerable<IStrategyParam> strategyParams)
        {
            if (strategyParams == null)
            {
                throw new ArgumentNullException(nameof(strategyParams));
            }

            // Two parameters whose names differ only in case, such as Qty and QTY, get the same
            // key and make ToDictionary throw.
            _params = strategyParams.ToDictionary(p => StrategyParam.NormalizeName(p.Name), p => p);
        }

        public Option<IStrategyParam> Get(string paramName)
        {
            return _params.Lookup(StrategyParam.NormalizeName(paramName));
        }

        /// <summary>
        /// ValueUnsafe gives null for a missing name, and GetQualified relies on that null to stop
        /// its walk.
        /// </summary>
        IStrategyParam IStrategyParams.Get(string paramName) => Get(paramName).ValueUnsafe();

        public IStrategyParam GetQualified(string qualifiedParamName)
        {
            if (string.IsNullOrEmpty(qualifiedParamName))
            {
                throw new ArgumentNullException(nameof(qualifiedParamName));
            }

            IStrategyParams parentParam = this;
            IStrategyParam param = null;
            // For "Leg.Price" the loop finds Leg here, then Price among Leg's children. A missing
            // segment at any depth returns null; otherwise the parameter found last is returned.
            var names = qualifiedParamName.Split('.');
            foreach (var name in names)
            {
                param = parentParam.Get(name);
                if (param == null)
                {
                    return null;
                }
                parentParam = param.Children;
            }

            return param;
        }

        public override string ToString()
        {
            return $"Count = {Count}";
        }

        public IEnumerator<IStrategyParam> GetEnumerator()
        {
            return _params.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
