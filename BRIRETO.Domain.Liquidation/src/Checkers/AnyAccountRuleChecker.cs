/*
 * Checks one rule against each tracked account summary's own balance and produces a signal for
 * every account that trips a level it has not yet been handled at. It shares the CheckedAccounts
 * map with other checkers, and each signal or exemption records the handled levels on every member
 * of the balance, so later checkers skip those levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation.Checkers
{
    public class AnyAccountRuleChecker : RuleChecker
    {
        public override IRule Rule { get; }

        protected override int Priority { get { return Rule.Priority; } }
        public AnyAccountRuleChecker(IRule rule, Dictionary<IAccountSummary, Level> checkedAccounts, IAccountSummaryHolder holder) : base(checkedAccounts, holder)
        {
            Rule = rule;
        }
        public override IList<ISignal> Check(SignalCreationDelegate signalCreator)
        {
            return YieldCheck(signalCreator).ToList();
        }
        private IEnumerable<ISignal> YieldCheck(SignalCreationDelegate signalCreator)
        {
            // A sorted copy is walked because RemoveProcessed writes to CheckedAccounts during the
            // loop, and changing a Dictionary while enumerating it throws. Levels written during
            // the loop are not seen by entries still to come in the copy.
            var checkedAccounts = new SortedList<IAccountSummary, Level>(CheckedAccounts);
            foreach (var pair in checkedAccounts)
            {
                Level level = GetCheckLevel(pair.Value);
                if (level == Level.None) continue;
                IBalance totalBalance = pair.Key.Balance;
                if (!Rule.PreFilter(pair.Key))
                    continue;

                if (Rule.Exemption)
                {
                    RemoveProcessed(totalBalance, Level.Warning | Level.LiquidationOnly | Level.AutoLiquidation);
                    continue;
                }

                Func<string> getDescription;
                Level triggeredLevel = totalBalance.Check(Rule, level, out getDescription);
                if (triggeredLevel == Level.None)
                    continue;
                yield return signalCreator(triggeredLevel, Rule, totalBalance, getDescription?.Invoke() ?? string.Empty);
                RemoveProcessed(totalBalance, triggeredLevel);
            }
        }
    }
}
