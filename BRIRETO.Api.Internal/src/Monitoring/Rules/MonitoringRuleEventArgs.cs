/*
 * Defines the typed rule identifier, the event arguments for rule events, the completion result
 * passed to Add and Replace callbacks, and the Condition wrapper around an expression string. All
 * of them take their values in the constructor and expose them as read-only properties.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Internal.Monitoring.Rules {
    public class MonitoringRuleID : ID<MonitoringRuleID> {

        /// <summary>
        /// Passes the raw integer to the generic ID base type.
        /// </summary>
        public MonitoringRuleID(int id) : base(id) {}

        /// <summary>
        /// Convenience method to create a new ID just from a simple integer.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static MonitoringRuleID Create(int id) => new MonitoringRuleID(id);

    }
    
    public class MonitoringRuleEventArgs : GFApiEventArgs {

        public MonitoringRuleEventArgs(IMonitoringRule monitoringRule) {
            MonitoringRule = monitoringRule;
        }

        public IMonitoringRule MonitoringRule { get; }

    }

    public class MonitoringRuleCompletionResult {

        /// <summary>
        /// Stores all three values as given; the constructor applies no check between success and
        /// failureMessage.
        /// </summary>
        public MonitoringRuleCompletionResult(MonitoringRuleID id, bool success, string failureMessage) {
            RuleID = id;
            Success = success;
            FailureMessage = failureMessage;
        }

        public MonitoringRuleID RuleID { get; }
        public bool Success { get; }
        public string FailureMessage { get; }

    }

    /// <summary>
    /// Holds the expression text unchanged, with no parsing or null check; Create is the same as
    /// calling the constructor.
    /// </summary>
    public class Condition {

        public Condition(string expression) {
            Expression = expression;
        }

        public static Condition Create(string expression) => new Condition(expression);

        public string Expression { get; }
    }
}
