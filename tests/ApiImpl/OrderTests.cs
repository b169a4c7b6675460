using System;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Strategies.Processing;
using BRIRETO.Api.Impl.Strategies.Params;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Order.Received.Strategies;
using BRIRETO.Api.Msgs.Order.Sent.Orders;
using BRIRETO.Api.Msgs.Strategies;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.Strategies;
using Xunit;

namespace BRIRETO.Tests.ApiImpl
{
    public class OrderTests : LinkedClient
    {
        public OrderTests()
        {
            ReferenceData.Add(Container);
            ReferenceData.Load(Container, ReferenceData.Contract(101, 1, 0.25));
            Container.GetInstance<IProcessAccounts>().ProcessInit(new[]
                { new AccountMsg { ID = 5, Spec = "DEMO-1", Type = AccountType.Customer, ClearingID = 1, BaseCurrencyID = 1 } });
            LogIn();
        }

        // The order is confirmed under the server's IDs; a modify counts as the current version while it is
        // pending and no more once rejected; fills complete the order.
        [Fact]
        public void OrderGoesThroughConfirmationModifyAndFills()
        {
            var now = DateTime.UtcNow;
            var order = Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(AccountID.Create(5))
                .WithContractID(ContractID.Create(101)).WithSide(OrderSide.Buy).WithOrderType(OrderType.Limit)
                .WithPrice(4990).WithQuantity(2).Build());
            var sent = Assert.IsType<CreateSingleOrderMsg>(Order.Written.Last());
            Assert.Equal(order.ID.Value, sent.Single.Order.ID);
            Assert.True(order.ID.Value < 0);

            Receive(new OrderConfirmedMsg { ReplaceLocalID = order.ID.Value, OrderID = 1001, StateID = 1002, Timestamp = now },
                new OrderCommandMsg { ID = 1001, OrderID = 1001, Type = CommandType.Create, State = CommandState.Succeeded, Timestamp = now },
                new OrderStateMsg { ID = 1003, OrderID = 1001, NewState = OrderState.Working, Timestamp = now });
            order = Client.Orders.Get().Single();
            Assert.Equal((1001, OrderState.Working, 1001, 2), (order.ID.Value, order.CurrentState, order.Versions.Current.ID.Value, order.Quantity));

            Client.Orders.ModifyOrder(new ModifyOrderDraftBuilder().FromOrder(order).WithQuantity(3).Build());
            var modify = Assert.IsType<ModifyOrderMsg>(Order.Written.Last());
            Assert.Equal(3, Client.Orders.Get(order.ID).Quantity);

            Receive(new OrderCommandConfirmedMsg { ReplaceLocalOrderID = modify.Command.ID, OrderID = 1001, CommandID = 1004, Timestamp = now },
                new OrderCommandMsg { ID = 1004, OrderID = 1001, Type = CommandType.Modify, State = CommandState.Rejected, Timestamp = now });
            order = Client.Orders.Get(order.ID);
            Assert.Equal((2, 1001), (order.Quantity, order.Versions.Current.ID.Value));
            Assert.Equal(CommandState.Rejected, order.Commands.Single(c => c.ID.Value == 1004).State);

            Receive(Fill(1005, 1, true), Fill(1006, 1, false));
            Assert.Equal(1, Client.Orders.Get(order.ID).Fills.TotalQuantity);
            Receive(Fill(1007, 1, true), new OrderStateMsg { ID = 1008, OrderID = 1001, NewState = OrderState.Filled, Timestamp = now });
            order = Client.Orders.Get(order.ID);
            Assert.Equal((2, OrderState.Filled), (order.Fills.TotalQuantity, order.CurrentState));
            Assert.Equal(4990.5, order.Fills.AvgPrice);
        }

        // A block over the account listens to fills and balances through the weak event store (no WPF WeakEventManager<,> under Mono).
        [Fact]
        public void AllocationBlockIsCreatedAndHearsFills()
        {
            var block = Client.Allocation.Create(new AllocationBlockTemplate("B", AllocationRule.Fixed, new[] { new AllocationBlockItemTemplate(AccountID.Create(5), 2) }));
            Assert.Equal((2, 0), (block.TotalLots, block.DetailedPositions.Count));
            OrderGoesThroughConfirmationModifyAndFills();
            Assert.NotNull(block.DetailedPositions);
        }

        // Each link adds its order to the strategy as stored, so a second link keeps the first one's order.
        [Fact]
        public void StrategyLinksAddEachOrderToTheStrategy()
        {
            OrderCreatedMsg Created(int id) => new OrderCreatedMsg
                { OrderID = id, RefOrderID = id, ContractID = 101, AccountID = 5, UserID = 1, Side = OrderSide.Buy, Timestamp = DateTime.UtcNow };
            Receive(new StrategyResponseMsg { Action = ServerStrategyResponseAction.NowActive, LocalID = 3,
                    Strategy = new StrategyMsg { ID = 3, Type = "Bracket", State = ServerStrategyState.Active },
                    Params = new StrategyParamsMsg { List = new System.Collections.Generic.List<StrategyParamMsg>() } },
                Created(1001), Created(1002),
                new StrategyLinkMsg { ID = 1, StrategyID = 3, OrderID = 1001 }, new StrategyLinkMsg { ID = 2, StrategyID = 3, OrderID = 1002 });
            Assert.Equal(new[] { 1001, 1002 }, Client.Strategies.Get().Single().Orders.Select(o => o.ID.Value).OrderBy(id => id));
        }

        // A strategy started without a required parameter inside another names the missing one by its path.
        [Fact]
        public void StrategyStartedWithoutANestedParamNamesItsPath()
        {
            var stop = new StrategyParamTemplateMsg { Name = "Stop", DataType = ServerStrategyParamType.ComposedStructure,
                Children = new System.Collections.Generic.List<StrategyParamTemplateMsg> { new StrategyParamTemplateMsg { Name = "Offset", DataType = ServerStrategyParamType.Double } } };
            Container.GetInstance<IInitStrategies>().InitTemplates(new[] { new StrategyTemplateMsg { Type = "Bracket", Description = "Bracket",
                Params = new System.Collections.Generic.List<StrategyParamTemplateMsg> { stop } } });

            var error = Assert.Throws<ArgumentException>(() => Client.Strategies.Start("Bracket",
                new[] { new StrategyParam(ServerStrategyParamType.ComposedStructure, "Stop", null) }, null));
            Assert.Equal("Param 'Stop.Offset' is missing.", error.Message);
        }

        private static OrderFillMsg Fill(int id, int quantity, bool active) => new OrderFillMsg
        {
            ID = id, OrderID = 1001, ContractID = 101, Quantity = quantity, Price = id == 1007 ? 4991 : 4990,
            FillType = FillType.Regular, IsActive = active, CommissionCurrencyID = 1, Timestamp = DateTime.UtcNow
        };
    }
}
