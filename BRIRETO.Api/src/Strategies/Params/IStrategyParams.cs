using System.Collections.Generic;

namespace BRIRETO.Api.Strategies.Params
{
    /// <summary>
    /// Represents a list of params.
    /// </summary>
    public interface IStrategyParams : IEnumerable<IStrategyParam>
    {
        /// <summary>
        /// Gets the parameter with the given name or null if a parameter with such name doesn't exist
        /// </summary>
        /// <param name="paramName"></param>
        IStrategyParam Get(string paramName);

        /// <summary>
        /// Gets the qualified <c>IStrategyParam</c>
        /// </summary>
        /// <param name="qualifiedParamName">
        /// The qualified parameter name
        /// </param>
        IStrategyParam GetQualified(string qualifiedParamName);
    }
}
