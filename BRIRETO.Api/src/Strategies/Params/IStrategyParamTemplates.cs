using System.Collections.Generic;

namespace BRIRETO.Api.Strategies.Params
{
    /// <summary>
    /// Represents a list of params.
    /// </summary>
    public interface IStrategyParamTemplates : IEnumerable<IStrategyParamTemplate>
    {
        /// <summary>
        /// Gets a param from (children) list by name.
        /// </summary>
        IStrategyParamTemplate Get(string paramName);
    }
}
