using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Liquidation;
using BRIRETO.Domain.Liquidation.Actions;
using BRIRETO.Domain.Liquidation.Checkers;
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;
using Moq;
using Xunit;

namespace BRIRETO.Tests.Liquidation
{
    public class LiquidationTests
    {
        [Fact]
        public void AutoLiquidationRuleFiringOnABalanceClosesPositionsThenLocksAndCharges()
        {
            var rule = new Mock<IRule>();
            rule.Setup(r => r.Levels).Returns(Level.AutoLiquidation);
            var positions = new[] { new Mock<IPosition>().Object, new Mock<IPosition>().Object };
            var account = new Mock<IAccount>();
            account.Setup(a => a.Root).Returns(() => account.Object);
            account.Setup(a => a.Positions).Returns(positions);
            var balance = new Mock<IBalance>();
            balance.Setup(b => b.Rule).Returns(rule.Object);
            balance.Setup(b => b.Members).Returns(new[] { account.Object });
            Func<string> why = () => "Net Liq below 0";
            balance.Setup(b => b.Check(out why)).Returns(Level.AutoLiquidation);
            var summary = new Mock<IAccountSummary>().Object;
            var holder = new Mock<IAccountSummaryHolder>();
            holder.Setup(h => h.Summarize(account.Object)).Returns(summary);
            var checkedAccounts = new Dictionary<IAccountSummary, Level> { [summary] = Level.None };

            var signals = new BalanceRuleChecker(balance.Object, checkedAccounts, holder.Object).Check((level, r, b, comment) =>
            {
                var group = new Mock<IBalanceGroup>();
                group.Setup(g => g.Accounts).Returns(b.Members);
                var signal = new Mock<ISignal>();
                signal.Setup(s => s.ID).Returns(17);
                signal.Setup(s => s.Level).Returns(level);
                signal.Setup(s => s.Rule).Returns(r);
                signal.Setup(s => s.Comment).Returns(comment);
                signal.Setup(s => s.BalanceGroup).Returns(group.Object);
                return signal.Object;
            });
            var fired = Assert.Single(signals);
            Assert.Equal(Level.AutoLiquidation, fired.Level);
            Assert.Equal("Net Liq below 0", fired.Comment);
            Assert.Equal(Level.AutoLiquidation, checkedAccounts[summary]);

            var closer = new Mock<IClosePosition>();
            closer.Setup(c => c.GetPositions(positions, account.Object)).Returns(positions);
            var pending = new List<Action>();
            closer.Setup(c => c.Close(It.IsAny<IPosition>(), true, true, It.IsAny<Action<IPosition>>()))
                  .Callback<IPosition, bool, bool, Action<IPosition>>((p, cancel, admin, done) => pending.Add(() => done(p)));
            var locker = new Mock<IAccountLocker>();
            var fees = new Mock<IChargeFees>();

            new LiquidateSignalAction(fired, locker.Object, fees.Object, closer.Object).Execute();
            Assert.Equal(2, pending.Count);
            Assert.Equal(positions, LiquidateSignalAction.ActiveLiquidations()[account.Object]);
            pending[0]();
            locker.VerifyNoOtherCalls();   // not before every position is closed
            pending[1]();
            locker.Verify(l => l.Lock(It.Is<IEnumerable<IAccount>>(a => a.Single() == account.Object), true, false, "Signal #17"));
            fees.Verify(f => f.ChargeLiquidationFees(account.Object, It.Is<IEnumerable<IPosition>>(p => p.Count() == 2)));
            Assert.False(LiquidateSignalAction.ActiveLiquidations().ContainsKey(account.Object));
        }

        [Fact]
        public void ExemptRuleFiresNothingButMarksAllLevelsChecked()
        {
            var rule = new Mock<IRule>();
            rule.Setup(r => r.Exemption).Returns(true);
            var account = new Mock<IAccount>().Object;
            var balance = new Mock<IBalance>();
            balance.Setup(b => b.Rule).Returns(rule.Object);
            balance.Setup(b => b.Members).Returns(new[] { account });
            var summary = new Mock<IAccountSummary>().Object;
            var holder = new Mock<IAccountSummaryHolder>();
            holder.Setup(h => h.Summarize(account)).Returns(summary);
            var checkedAccounts = new Dictionary<IAccountSummary, Level> { [summary] = Level.None };

            Assert.Empty(new BalanceRuleChecker(balance.Object, checkedAccounts, holder.Object).Check((l, r, b, c) => null));
            Assert.Equal(Level.Warning | Level.LiquidationOnly | Level.AutoLiquidation, checkedAccounts[summary]);
        }

        [Fact]
        public void RuleChecksOnlyItsOwnLevelsOnAnAccountWarnedByAnotherRule()
        {
            var rule = new Mock<IRule>();
            rule.Setup(r => r.Levels).Returns(Level.AutoLiquidation);
            rule.Setup(r => r.PreFilter(It.IsAny<IAccountSummary>())).Returns(true);
            var balance = new Mock<IBalance>();
            Func<string> why = null;
            balance.Setup(b => b.Check(rule.Object, Level.Warning | Level.AutoLiquidation, out why)).Returns(Level.Warning);
            var summary = new Mock<IAccountSummary>();
            summary.Setup(s => s.Balance).Returns(balance.Object);
            var checkedAccounts = new Dictionary<IAccountSummary, Level> { [summary.Object] = Level.Warning };

            Assert.Empty(new AnyAccountRuleChecker(rule.Object, checkedAccounts, new Mock<IAccountSummaryHolder>().Object).Check((l, r, b, c) => new Mock<ISignal>().Object));
            balance.Verify(b => b.Check(rule.Object, Level.AutoLiquidation, out why));
        }
    }
}
