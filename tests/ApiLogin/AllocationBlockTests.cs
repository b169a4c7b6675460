using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Internal.Impl;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Values.PostAlloc;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using Xunit;

namespace BRIRETO.Tests.ApiLogin
{
    /// <summary>An allocation block's order on the wash account of the stand-in's "manager" (contracts.txt grants it two segregated accounts and a wash account).</summary>
    public class AllocationBlockTests
    {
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

        /// <summary>Runs the body with the manager logged in to a stand-in of its own, and the front CL contract quoted.</summary>
        private static void WithManager(Action<ITalriTia, IContract> body)
        {
            var contracts = Path.Combine(Path.GetDirectoryName(new Uri(typeof(AllocationBlockTests).Assembly.CodeBase).LocalPath), "contracts.txt");
            TradingServer.Server server = null;
            for (var attempt = 0; server == null; attempt++)
            {
                server = new TradingServer.Server(new Random().Next(20000, 60000), new[] { new KeyValuePair<string, string>("manager", "pw") }.ToList(), contracts, 1) { Log = _ => { } };
                try { server.Start(); }
                catch (SocketException) when (attempt < 10) { server.Dispose(); server = null; }
            }

            using (server)
            {
                var client = GFAdminApi.CreateAdminClient();
                client.Connection.Aggregate.Connect(new ConnectionContextBuilder()
                    .WithHost("127.0.0.1").WithPort(server.Port).WithUserName("manager").WithPassword("pw").WithUUID("tests").Build());
                Pump(client, () => client.Connection.Aggregate.IsConnected);
                IReadOnlyList<IContract> found = null;
                client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = e.Contracts;
                client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("CL", TextSearchMode.Exact).WithResultCount(10).Build());
                Pump(client, () => found != null);
                var contract = found.First();
                client.Subscriptions.Price.Subscribe(contract.ID);
                Pump(client, () => contract.CurrentPrice != null && contract.CurrentPrice.AskPrice != 0);
                body(client, contract);
                client.Connection.Aggregate.Disconnect();
            }
        }

        [Fact]
        public void Block_order_on_the_wash_account_fills_one_child_order_a_member_account() => WithManager((client, contract) =>
        {
            var wash = client.Accounts.Wash.Get().Single();
            var members = client.Accounts.Get().Where(a => a.Type == BRIRETO.Api.Values.Accounts.AccountType.Segregated).ToList();
            Assert.Equal(2, members.Count);
            var block = new AllocationBlockTemplate("Pair", AllocationRule.AssignEqually, members.Select(a => new AllocationBlockItemTemplate(a.ID, 1)).ToList());
            var order = client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(wash.ID).WithContractID(contract.ID).WithSide(OrderSide.Buy)
                .WithOrderType(OrderType.Market).WithQuantity(4).WithAllocationBlock(block).Build());

            Pump(client, () => order.CurrentState == OrderState.Filled && order.ABChildren.Count == 2 && order.ABChildren.All(c => c.CurrentState == OrderState.Filled));
            Assert.Equal(members.Select(a => a.ID), order.ABChildren.Select(c => c.Account.ID).OrderBy(id => id.Value));
            Assert.All(order.ABChildren, c => Assert.Equal(2, c.Fills.TotalQuantity));
            Pump(client, () => members.All(a => a.AvgPositions.TryGetValue(contract, out var p) && p.Net.Volume == 2));
        });

        [Fact]
        public void Post_allocation_moves_a_filled_order_of_the_wash_account_to_the_accounts_lots() => WithManager((client, contract) =>
        {
            var wash = client.Accounts.Wash.Get().Single();
            var members = client.Accounts.Get().Where(a => a.Type == BRIRETO.Api.Values.Accounts.AccountType.Segregated).OrderBy(a => a.ID.Value).ToList();
            var order = client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(wash.ID).WithContractID(contract.ID).WithSide(OrderSide.Buy)
                .WithOrderType(OrderType.Market).WithQuantity(3).Build());
            Pump(client, () => order.CurrentState == OrderState.Filled);
            var price = order.Fills.Single().Price;

            client.PostAllocation.PostAllocate(new PostAllocationBlockTemplate(PostAllocationRule.Allocate, new[]
            {
                client.PostAllocation.CreateAccountItem(members[0].ID, 1, price), client.PostAllocation.CreateAccountItem(members[1].ID, 2, price)
            }), order.ID, contract.ID);
            int Net(BRIRETO.Api.Accounts.IAccount a) => a.AvgPositions.TryGetValue(contract, out var p) ? p.Net.Volume : 0;
            Pump(client, () => Net(members[0]) == 1 && Net(members[1]) == 2 && Net(wash) == 0);
            Assert.Equal(2, order.ABChildren.Count);
        });
    }
}
