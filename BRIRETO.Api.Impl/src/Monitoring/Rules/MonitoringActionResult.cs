using BRIRETO.Api.Internal.Monitoring.Rules;
using LanguageExt;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal struct MonitoringActionResult
    {
        public Option<MonitoringRuleID> RuleID { get; }

        /// <summary>
        /// Value is <see langword="null"/> if and only if the process succeeded.
        /// </summary>
        public string FailureMessage { get; }

        /// <summary>
        /// Determines whether the process succeeded or failed.
        /// </summary>
        public bool Success { get; }

        private MonitoringActionResult(Option<MonitoringRuleID> ruleID, string failureMessage, bool success)
        {
            RuleID = ruleID;
            FailureMessage = failureMessage;
            Success = success;
        }

        internal static MonitoringActionResult Succeed(MonitoringRuleID monitoringRuleID)
        {
            return new MonitoringActionResult(monitoringRuleID, null, true);
        }

        internal static MonitoringActionResult Fail(string failureMessage)
        {
            return new MonitoringActionResult(Option<MonitoringRuleID>.None, failureMessage, false);
        }
    }
}
