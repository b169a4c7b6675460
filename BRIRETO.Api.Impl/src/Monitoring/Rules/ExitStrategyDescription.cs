/*
 * Holds a named exit strategy and its parameter string, which MonitoringRule.Serialize copies into
 * StrategyName and StrategyParameters.
 */
using System.ComponentModel;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class ExitStrategyDescription
    {
        public string Name { get; }

        public string Parameters { get; }

        internal ExitStrategyDescription(string name, string parameters)
        {
            Name = name;
            Parameters = parameters;
        }
    }
}
