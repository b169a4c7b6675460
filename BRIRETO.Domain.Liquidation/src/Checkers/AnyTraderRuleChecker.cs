/*
 * Checks one rule against the combined balance of each trader that owns at least one tracked
 * account still pending some level of the rule. A first pass collects those traders from
 * CheckedAccounts. A second pass checks each trader's balance and, after a signal or exemption,
 * marks the handled levels on every member of that balance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation.Checkers
{
    public class AnyTraderRuleChecker : RuleChecker
    {
        public override IRule Rule { get; }

        protected override int Priority { get { return Rule.Priority; } }
        public AnyTraderRuleChecker(IRule rule, Dictionary<IAccountSummary, Level> checkedAccounts, IAccountSummaryHolder holder) : base(checkedAccounts, holder)
        {
            Rule = rule;
        }

        public override IList<ISignal> Check(SignalCreationDelegate signalCreator)
        {
            return YieldCheck(signalCreator).ToList();
        }       

        private IEnumerable<ISignal> YieldCheck(SignalCreationDelegate signalCreator)
        {
            // When several accounts share a trader, the level of the last one enumerated
            // overwrites the others. For example, accounts pending Warning and then
            // AutoLiquidation leave the trader at AutoLiquidation.
            var traders = new SortedList<ITrader, Level>();
            foreach (var pair in CheckedAccounts)
            {
                Level level = GetCheckLevel(pair.Value);
                if (level == Level.None || pair.Key.Trader == null)
                    continue;
                traders[pair.Key.Trader] = level;
            }

            // This loop reads the separate traders list, so RemoveProcessed can update
            // CheckedAccounts inside it without disturbing the enumeration.
            foreach (var pair in traders)
            {
                if (pair.Key == null || !Rule.PreFilter(pair.Key)) continue;
                IBalance totalBalance = pair.Key.Balance;
                if (totalBalance == null) continue;
                if (Rule.Exemption)
                {
                    RemoveProcessed(totalBalance, Level.Warning | Level.LiquidationOnly | Level.AutoLiquidation);
                    continue;
                }

                Func<string> getDescription;
                Level triggeredLevel = totalBalance.Check(Rule, pair.Value, out getDescription);
                if (triggeredLevel == Level.None)
                    continue;
                yield return signalCreator(triggeredLevel, Rule, totalBalance, getDescription?.Invoke() ?? string.Empty);
                RemoveProcessed(totalBalance, triggeredLevel);
            }
        }
    }
}
