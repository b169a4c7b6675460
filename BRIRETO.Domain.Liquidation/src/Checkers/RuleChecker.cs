/*
 * Base for checkers that apply a rule and collect signals, ordered by rule priority through
 * CompareTo. Checkers given the same CheckedAccounts dictionary share it, so the levels one
 * records in RemoveProcessed narrow what GetCheckLevel lets the next one check.
 */
using System.Collections.Generic;
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation.Checkers
{
    public abstract class RuleChecker : System.IComparable<RuleChecker>
    {
        protected readonly Dictionary<IAccountSummary, Level> CheckedAccounts;
        protected readonly IAccountSummaryHolder SummaryHolder;

        protected abstract int Priority { get; }
        public abstract IRule Rule { get; }
        public abstract IList<ISignal> Check(SignalCreationDelegate signalCreator);
        protected RuleChecker(Dictionary<IAccountSummary, Level> checkedAccounts, IAccountSummaryHolder holder)
        {
            CheckedAccounts = checkedAccounts;
            SummaryHolder = holder;
        }
        /// <summary>
        /// Returns the rule's levels minus those already handled. For example, rule levels
        /// Warning|AutoLiquidation with Warning handled give AutoLiquidation. A Personal rule whose
        /// levels are all handled is checked at all of them again.
        /// </summary>
        protected Level GetCheckLevel(Level level)
        {
            level = Rule.Levels & ~level;
            if (level == Level.None && Rule.Personal)
                level = Rule.Levels;
            return level;
        }
        protected virtual void RemoveProcessed(IBalance totalBalance, Level level)
        {
            foreach (var account in totalBalance.Members)
            {
                Level accLevel;
                IAccountSummary acc = SummaryHolder.Summarize(account);
                // Members with no summary entry are skipped, so this only updates existing keys
                // and never adds new ones.
                if (!CheckedAccounts.TryGetValue(acc, out accLevel))
                    continue;
                accLevel |= level;
                CheckedAccounts[acc] = accLevel;
            }
        }
        public int CompareTo(RuleChecker other)
        {
            return Priority.CompareTo(other.Priority);
        }
    }
}
