/*
 * Strategy type definition holding a type string, a description and parameter templates, all
 * immutable once built.
 */
using BRIRETO.Api.Strategies.Params;
using System;

namespace BRIRETO.Api.Strategies
{
    /// <summary>
    ///     Describes a strategy type.
    /// </summary>
    public class StrategyTemplate
    {
        /// <summary>
        /// Each argument is null-checked in turn, so type is reported first when several are null.
        /// Empty strings are accepted.
        /// </summary>
        public StrategyTemplate(string type, string description, IStrategyParamTemplates paramTemplates)
        {
            Type = type ?? throw new ArgumentNullException(nameof(type));
            Description = description ?? throw new ArgumentNullException(nameof(description));
            ParamTemplates = paramTemplates ?? throw new ArgumentNullException(nameof(paramTemplates));
        }

        public string Type { get; }
        public string Description { get; }
        public IStrategyParamTemplates ParamTemplates { get; }
    }
}
