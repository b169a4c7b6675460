using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Strategies.Params
{
    /// <summary>
    /// Represents a strategy parameter
    /// </summary>
    public interface IStrategyParam
    {
        /// <summary>
        /// The name of the param.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the value of the parameter
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets the type of the parameter
        /// </summary>
        ServerStrategyParamType Type { get; }

        /// <summary>
        /// Gets the child list of parameters
        /// </summary>
        IStrategyParams Children { get; }
    }
}
