using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Impl;
using BRIRETO.Api.Internal.Impl;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.Users;
using Xunit;

namespace BRIRETO.Tests.ApiLogin
{
    /// <summary>The stand-in trading server (stubs/TradingServer) on a free loopback port pair, one user a test.</summary>
    public sealed class TradingServerFixture : IDisposable
    {
        internal readonly TradingServer.Server Server;

        public TradingServerFixture()
        {
            var contracts = Path.Combine(Path.GetDirectoryName(new Uri(typeof(TradingServerFixture).Assembly.CodeBase).LocalPath), "contracts.txt");
            var users = new[] { "login", "lookup", "market", "limit" }.Select(u => new KeyValuePair<string, string>(u, "pw")).ToList();
            for (var attempt = 0;; attempt++)
            {
                Server = new TradingServer.Server(new Random().Next(20000, 60000), users, contracts, 1) { Log = _ => { } };
                try
                {
                    Server.Start();
                    return;
                }
                catch (SocketException) when (attempt < 10)
                {
                    Server.Dispose();
                }
            }
        }

        public void Dispose() => Server.Dispose();
    }

    public class ApiLoginTests : IClassFixture<TradingServerFixture>
    {
        private readonly int _port;

        public ApiLoginTests(TradingServerFixture fixture)
        {
            _port = fixture.Server.Port;
        }

        /// <summary>A client as GFApi (or GFAdminApi, as the Trader) composes it, connecting to the stand-in: the context names host and port.</summary>
        private ITalriTia Connect(string user, string password, bool admin = false)
        {
            var client = admin ? GFAdminApi.CreateAdminClient() : GFApi.CreateClient();
            client.Connection.Aggregate.Connect(new ConnectionContextBuilder()
                .WithHost("127.0.0.1").WithPort(_port).WithUserName(user).WithPassword(password).WithUUID("tests").Build());
            return client;
        }

        private ITalriTia LogIn(string user, bool admin = false)
        {
            var client = Connect(user, "pw", admin);
            Pump(client, () => client.Connection.Aggregate.IsConnected);
            return client;
        }

        /// <summary>Runs the client's thread (as the Trader's timer does) until the condition holds.</summary>
        private static void Pump(ITalriTia client, Func<bool> until)
        {
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!until())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                client.Threading.Advance();
                Thread.Sleep(10);
            }
        }

        private static IContract LookUp(ITalriTia client, SymbolLookupRequest request)
        {
            IReadOnlyList<IContract> found = null;
            client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = e.Contracts;
            client.Contracts.Lookup.ByCriteria(request);
            Pump(client, () => found != null);
            return found.First();
        }

        private static IContract FrontES(ITalriTia client) =>
            LookUp(client, new SymbolLookupRequestBuilder().WithBaseSymbol("ES", TextSearchMode.Exact).WithResultCount(10).Build());

        [Fact]
        public void LogsInWithTheUsersAccountAndBalance()
        {
            var client = LogIn("login", admin: true);
            Assert.Equal("login", client.Connection.Aggregate.CurrentUser.Name);
            var account = client.Accounts.Get().Single();
            Assert.Equal("LOGIN-1", account.Spec);
            Assert.Equal(TradingServer.Trader.StartingCash, account.TotalBalance.Cash);
            client.Connection.Aggregate.Disconnect();
        }

        [Fact]
        public void LooksUpAContractAndReceivesItsQuotes()
        {
            var client = LogIn("lookup");
            var contract = FrontES(client);
            Assert.StartsWith("ES", contract.Symbol);
            Assert.True(contract.IsFuture);
            Assert.Equal(0.25, contract.TickSize);
            var option = LookUp(client, new SymbolLookupRequestBuilder().WithSymbol(contract.Symbol + " P5000", TextSearchMode.Exact).Build());
            Assert.True(option.IsPut);
            Assert.Equal(contract.ID, option.ParentContract.ID);

            var quotes = new List<IPrice>();
            client.Subscriptions.Price.PriceChanged += (c, e) =>
            {
                if (e.Contract.ID.Equals(contract.ID)) quotes.Add(e.Price);
            };
            client.Subscriptions.Price.Subscribe(contract.ID);
            Pump(client, () => quotes.Count >= 2);
            Assert.All(quotes, q => Assert.Equal(q.BidPrice + 2 * contract.TickSize, q.AskPrice, 6));
            client.Connection.Aggregate.Disconnect();
        }

        [Fact]
        public void MarketOrderFillsAndChangesPositionAndBalance()
        {
            var client = LogIn("market");
            var contract = FrontES(client);
            var account = client.Accounts.Get().Single();
            var order = client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(account.ID).WithContractID(contract.ID)
                .WithSide(OrderSide.Buy).WithOrderType(OrderType.Market).WithQuantity(2).Build());
            Pump(client, () => order.CurrentState == OrderState.Filled && account.AvgPositions.TryGetValue(contract, out var p) && p.Net.Volume != 0 &&
                               account.TotalBalance.Cash != TradingServer.Trader.StartingCash); // position and balance come after the fill
            Assert.Equal(2, account.AvgPositions[contract].Net.Volume);
            Assert.Equal(TradingServer.Trader.StartingCash - 2 * 2.5, account.TotalBalance.Cash); // the file's commission, 2.5 a contract
            client.Connection.Aggregate.Disconnect();
        }

        [Fact]
        public void ModifiesAndCancelsAWorkingLimitOrder()
        {
            var client = LogIn("limit");
            var contract = FrontES(client);
            var order = client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(client.Accounts.Get().Single().ID).WithContractID(contract.ID)
                .WithSide(OrderSide.Buy).WithOrderType(OrderType.Limit).WithPrice(4000).WithQuantity(1).Build());
            Pump(client, () => order.CurrentState == OrderState.Working);
            client.Orders.ModifyOrder(new ModifyOrderDraftBuilder().FromOrder(order).WithPrice(4100).Build());
            Pump(client, () => order.Commands.Any(c => c.Type == CommandType.Modify && c.State == CommandState.Succeeded));
            Assert.Equal(4100, order.Price);
            client.Orders.CancelOrder(order.ID);
            Pump(client, () => order.CurrentState == OrderState.Cancelled);
            Assert.Empty(order.Fills);
            client.Connection.Aggregate.Disconnect();
        }

        [Fact]
        public void RefusesAWrongPassword()
        {
            FailReason? reason = null;
            var client = Connect("login", "wrong");
            client.Connection.Aggregate.LoginFailed += (c, e) => reason = e.FailReason;
            Pump(client, () => reason != null);
            Assert.Equal(FailReason.InvalidLogin, reason);
            Assert.False(client.Connection.Aggregate.IsConnected);
        }
    }
}
