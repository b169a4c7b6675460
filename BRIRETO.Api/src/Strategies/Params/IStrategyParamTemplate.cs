using BRIRETO.Api.Values.Strategies;
using System.Collections.Generic;

namespace BRIRETO.Api.Strategies.Params
{
    /// <summary>
    /// Represents a Strategy parameter
    /// </summary>
    public interface IStrategyParamTemplate
    {
        /// <summary>
        /// Gets the name of the current param as short string.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the fully qualified name of the current param.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Gets the description (or title) of the current param.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the category this parameter belongs to
        /// </summary>
        string Category { get; }

        /// <summary>
        /// Gets the default value of the current param.
        /// </summary>
        object DefaultValue { get; }

        /// <summary>
        /// Gets the domain of the current param.
        /// </summary>
        IReadOnlyList<object> DomainValues { get; }

        /// <summary>
        /// Gets a value that denotes whether this param is optional for the server.
        /// </summary>
        bool IsOptional { get; }

        /// <summary>
        /// Gets the data type of the current param.
        /// </summary>
        ServerStrategyParamType DataType { get; }

        /// <summary>
        /// Gets an <c>IStrategyParamTemplates</c> represenation of the nested params of this param
        /// </summary>
        IStrategyParamTemplates Children { get; }
    }
}
