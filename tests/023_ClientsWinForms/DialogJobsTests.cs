using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using Moq;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    // Both jobs read the client from Global.Client, so they run in one class (not in parallel).
    public class DialogJobsTests
    {
        [Fact]
        public void SymbolLookupSendsTypedTextAsStartsWithSymbolAndDescription()
        {
            // the lookup reads the client as ITalriTia, whose Connection and Contracts the admin client hides
            var client = new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock };
            var api = client.As<ITalriTia>();
            api.Setup(c => c.Connection.Aggregate.IsConnected).Returns(true);
            SymbolLookupRequest sent = null;
            api.Setup(c => c.Contracts.Lookup.ByCriteria(It.IsAny<SymbolLookupRequest>()))
               .Callback<SymbolLookupRequest>(r => sent = r);
            Global.Client = client.Object;

            new ContractLookupProvider(20).RequireLookup("ES");

            Assert.NotNull(sent);
            Assert.Equal(20, sent.ResultCount);
            Assert.Equal("ES", sent.Symbol.Text);
            Assert.Equal(TextSearchMode.StartsWith, sent.Symbol.Mode);
            Assert.Equal("ES", sent.Description.Text);
            Assert.Equal(TextSearchMode.StartsWith, sent.Description.Mode);
        }

        [Fact]
        public void SymbolLookupSendsNothingWhileDisconnected()
        {
            var client = new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock };
            Global.Client = client.Object;

            new ContractLookupProvider().RequireLookup("ES");

            client.As<ITalriTia>().Verify(c => c.Contracts.Lookup.ByCriteria(It.IsAny<SymbolLookupRequest>()), Times.Never);
        }

        [Fact]
        public void DailyLossRuleTriggersWhenTheDaysLossPassesTheLimit()
        {
            var balance = new Mock<IBalance>();
            var account = new Mock<IAccount>();
            account.Setup(a => a.TotalBalance).Returns(balance.Object);
            var client = new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock };
            client.Setup(c => c.Accounts.Get("ACC")).Returns(account.Object);
            Global.Client = client.Object;
            var config = new DailyLossConfig("ACC") { CurrentDayNetLiq = 10000 };
            var rule = new DailyLossRule();
            rule.Condition.Add("Daily Losses", ">", "500");

            balance.Setup(b => b.NetLiq).Returns(9400);
            Assert.True(rule.Check(config.TotalBalance));
            balance.Setup(b => b.NetLiq).Returns(9600);
            Assert.False(rule.Check(config.TotalBalance));

            balance.Setup(b => b.NetLiq).Returns(9000);
            rule.Enabled = false;
            Assert.False(rule.Check(config.TotalBalance));
        }
    }
}
