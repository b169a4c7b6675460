/*
 * Describes a rule's exit setting: an ExitMethod value, a step-by-step flag, and an optional
 * strategy name with its parameters. MonitoringRule.Serialize copies these into the rule message,
 * and the two factories choose between a basic exit and a strategy exit.
 */
using System.ComponentModel;
using BRIRETO.Api.Values.Monitoring;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class ExitMethodDescription
    {
        public ExitMethod Method { get; }

        public bool StepByStep { get; }

        public ExitStrategyDescription ExitStrategy { get; }

        internal ExitMethodDescription(ExitMethod method, bool stepByStep, string strategyName, string strategyParameters)
        {
            Method = method;
            StepByStep = stepByStep;

            // ExitStrategy stays null when no name is given, as in CreateBasicExit, and Serialize
            // reads it with null-conditional access. Parameters without a name never create a
            // strategy.
            if (strategyName != null)
            {
                ExitStrategy = new ExitStrategyDescription(strategyName, strategyParameters);
            }
        }

        public static ExitMethodDescription CreateBasicExit(bool stepByStep)
        {
            return new ExitMethodDescription(ExitMethod.BasicExit, stepByStep, null, null);
        }

        public static ExitMethodDescription CreateStrategyExit(bool stepByStep, string strategyName, string strategyParameters)
        {
            return new ExitMethodDescription(ExitMethod.ExitStrategy, stepByStep, strategyName, strategyParameters);
        }
    }
}
