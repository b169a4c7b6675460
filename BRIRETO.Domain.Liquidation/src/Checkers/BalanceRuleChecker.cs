/*
 * Checks a single balance against the rule attached to that balance and emits at most one signal.
 * Unlike the account and trader checkers, it does not consult CheckedAccounts before checking; it
 * only writes the handled levels back to the balance's members afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation.Checkers
{
    public class BalanceRuleChecker : RuleChecker
    {
        private readonly IBalance _totalBalance;
        public override IRule Rule => _totalBalance.Rule;


        /// <summary>
        /// A missing balance or rule gives int.MaxValue, so this checker sorts after every checker
        /// with a real priority.
        /// </summary>
        protected override int Priority => _totalBalance?.Rule?.Priority ?? int.MaxValue;
        public BalanceRuleChecker(IBalance totalBalance, Dictionary<IAccountSummary, Level> checkedAccounts, IAccountSummaryHolder holder) : base(checkedAccounts, holder)
        {
            _totalBalance = totalBalance;
        }
        public override IList<ISignal> Check(SignalCreationDelegate signalCreator)
        {
            return YieldCheck(signalCreator).ToList();
        }
        private IEnumerable<ISignal> YieldCheck(SignalCreationDelegate signalCreator)
        {
            if (Rule.Exemption)
            {
                RemoveProcessed(_totalBalance,Level.Warning|Level.LiquidationOnly|Level.AutoLiquidation);
                yield break;
            }
                
            Func<string> getDescription;
            // The balance is checked without a rule or level argument, so which levels can fire is
            // decided by the balance itself.
            Level level = _totalBalance.Check(out getDescription);
            if (level == Level.None)
                yield break;
            yield return signalCreator( level, Rule, _totalBalance, getDescription?.Invoke() ?? string.Empty);
            RemoveProcessed(_totalBalance, level);
        }
    }
}
