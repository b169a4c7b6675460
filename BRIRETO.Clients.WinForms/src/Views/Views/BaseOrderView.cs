/*
 * Supplies an order list view over AbstractOrderListItem rows. Its constructor hands the base view
 * a styled default column, followed by ticket, state, price, side, quantity, symbol, last-command,
 * comment and linkage columns. Some of these columns stay hidden until the user turns them on. The
 * nested column classes override Get to change the value a column reads and GetString to change
 * the text it shows. Static helpers build the text for order IDs, the OSO link and the strategy
 * link, and prices use the global custom price format when one is set.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.Clients.WinForms.Classes.Tools.ColumnStyles;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Views.Orders;
using static BRIRETO.Clients.WinForms.Views.Orders.OrderList;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    public class BaseOrderView : ExtView<AbstractOrderListItem>
    {
        public BaseOrderView()
            : base(new ThisColumn<AbstractOrderListItem>(new ColumnStyle<AbstractOrderListItem>(Singleton<OrderColorer>.Instance,
                Singleton<OrderComparer>.Instance)),
                new TicketColumn(),
                new Column<OrderState>("State", li => li.CurrentState),
                new AvgPriceCol(),
                new OrderSideColumn(),
                new OrderQty(),
                new FilledQty(),

                Contract, TypePrice,

                new Column<string>("Last.Cmd", order =>
                {
                    // Last.Cmd shows whichever event is newer: the last state or the last command.
                    IOrderState? orderLastState = order.States.LastOrDefault();
                    ICommand? orderLastCommand = order.Commands.LastOrDefault();

                    // Command text wins when there is no state yet, or when the command's
                    // ResultTimestamp is later than the last state's Timestamp. For example, a
                    // state at 10:00 and a command result at 10:05 show the command. With neither
                    // a state nor a command, the cell is empty.
                    if (orderLastState is null || (orderLastCommand != null && orderLastState.Timestamp < orderLastCommand.ResultTimestamp))
                    {
                        return orderLastCommand is null ? string.Empty : $"{orderLastCommand.TypeState.Localize()} {orderLastCommand.ResultComments.Localize()}";
                    }

                    // Reached only when a state exists and it is at least as recent as the last
                    // command's result, or no command exists.
                    return orderLastState.Comments;
                }),
                new ColumnBuilder<AbstractOrderListItem, string>("Comments")
                    .Read(li => li.Comments)
                    .Build(),
                new ColumnBuilder<AbstractOrderListItem, IOrder>("OCO")
                        .Read(li => li.OCO)
                        .Format(FormatOrderID)
                        .Build(),

                 new ColumnBuilder<AbstractOrderListItem, AbstractOrderListItem>("OSO")
                        .Read(li => li)
                        .Format(GetOSOInfo)
                        .InvisibleByDefault()
                        .Build(),

                 new ColumnBuilder<AbstractOrderListItem, AbstractOrderListItem>("Strategy order")
                        .Read(li => li)
                        .Format(GetStrategyInfo)
                        .InvisibleByDefault()
                        .Build(),

                new ColumnBuilder<AbstractOrderListItem, string>("Description")
                    .Read(o => o.Contract.Description)
                    .InvisibleByDefault()
                    .Build())
        { }

        /// <summary>
        /// Read from the global config on every access. A null value means each contract's own
        /// PriceToString is used.
        /// </summary>
        public static CustomPriceFormat CustomPriceFormat => Global.GlobalConfig.AvgCustomPriceFormat;
        
        public static AccountOrBlockColumn Account = new AccountOrBlockColumn();
        public class AccountOrBlockColumn : Column<IAccountOrBlock>
        {
            public AccountOrBlockColumn()
                    : base("Account", ColumnStyles.AccountOrBlock, NoField)
            {
            }

            /// <summary>
            /// A sub-order reports its parent's account or block, so child rows match the order
            /// they belong to.
            /// </summary>
            public override IAccountOrBlock Get(AbstractOrderListItem item) =>
                    new AccountOrBlock(item.Order.ParentOrder ?? item.Order);
        }

        public class TicketColumn : Column<int>
        {
            public TicketColumn()
                : base("Order #", new DelegateField<AbstractOrderListItem, int>(o => o.TicketNumber.Value))
            { }

            /// <summary>
            /// Sorting is delegated to OrderList.CompareOrders rather than comparing the ticket
            /// integers directly.
            /// </summary>
            public override int Compare(AbstractOrderListItem x, AbstractOrderListItem y) => OrderList.CompareOrders(x, y);

            /// <summary>
            /// A ticket number of zero is shown as "..." instead of "0".
            /// </summary>
            public override string GetString(AbstractOrderListItem item) => item.TicketNumber.Value != 0 ? item.TicketNumber.ToString() : "...";
        }

        public static ContractCol Contract = new ContractCol();
        public class ContractCol : Column<IContract>
        {
            public ContractCol()
                : base("Symbol", new ColumnStyle<IContract>(comparer: Singleton<ContractComparer>.Instance), li => li.Contract)
            { }
        }

        internal class AvgPriceCol : Column<double>
        {
            public AvgPriceCol()
                : base("Avg.Price", NoField)
            { }

            /// <summary>
            /// Get always returns the average fill price, so sorting uses it even when nothing has
            /// filled.
            /// </summary>
            public override double Get(AbstractOrderListItem item) => item.Fills.AvgPrice;

            public override string GetString(AbstractOrderListItem item)
            {
                // The text stays blank until TotalQuantity is above zero, which hides the average
                // of an empty fill set.
                if (item.Fills.TotalQuantity > 0)
                {
                    return CustomPriceFormat is null
                        ? item.Contract.PriceToString(item.Fills.AvgPrice)
                        : CustomPriceFormat.PriceToString(item.Contract, item.Fills.AvgPrice);
                }
                else return "";
            }
        }

        public static TypePriceCol TypePrice = new TypePriceCol();
        public class TypePriceCol : Column<OrderType>
        {
            public TypePriceCol()
                : base("Price", li => li.Type)
            { }

            public override string GetString(AbstractOrderListItem item)
            {
                // For an order with sub-orders, the price is shown only if every sub-order that is
                // not cancelled or replaced has the same Price and Price2. For example, active
                // sub-orders at 100 and 101 give an empty cell. With no sub-orders, or none
                // active, TypePriceString is used.
                if (item.Order.SubOrders != null)
                {
                    // отбираем все активные ордера
                    IOrder[] activeSubOrders = item.Order.SubOrders.Where(o => o.CurrentState != OrderState.Cancelled && o.CurrentState != OrderState.Replaced).ToArray();

                    // если есть ордера
                    if (activeSubOrders.Any())
                    {
                        IOrder firstOrder = activeSubOrders[0]; // первый в очереди ордер становится эталоном для сравнения

                        for (int i = 1; i < activeSubOrders.Count(); i++)
                        {
                            if (!(activeSubOrders[i].Price == firstOrder.Price) || !(activeSubOrders[i].Price2 == firstOrder.Price2))
                                return string.Empty;
                        }
                    }
                }

                return item.TypePriceString;
            }
        }

        public class OrderQty : Column<int>
        {
            public OrderQty()
                : base("Qty", li => li.Quantity)
            { }

            /// <summary>
            /// Invariant culture keeps the quantity text the same whatever the user's locale is.
            /// </summary>
            public override string GetString(AbstractOrderListItem item) => item.Quantity.ToString(CultureInfo.InvariantCulture);
        }

        public class FilledQty : Column<int>
        {
            public FilledQty()
                : base("Filled Qty", li => li.Quantity)
            { }

            /// <summary>
            /// Get returns the filled total from Fills, and that total is the value this column
            /// reads.
            /// </summary>
            public override int Get(AbstractOrderListItem item) => item.Fills.TotalQuantity;

            /// <summary>
            /// The displayed text is whatever the Fills object renders itself as.
            /// </summary>
            public override string GetString(AbstractOrderListItem item) => item.Fills.ToString();
        }

        public class OrderSideColumn : Column<OrderSide>
        {
            public OrderSideColumn() : base("Side", li => li.Side) { }

            /// <summary>
            /// Side wording comes from the policy for the contract's asset class, so the same
            /// OrderSide can read differently per contract.
            /// </summary>
            public override string GetString(AbstractOrderListItem item) =>
                   AssetClassConditions.GetPolicy(item.Contract).OrderSideFormatter.Format(item.Side);
        }


        /// <summary>
        /// A parent takes precedence over a linked order. For a linked order, the linked order's
        /// own OCO is appended when present, giving text like "Link: #5 (...), #6 (...)". A null
        /// item, or one with neither relation, gives an empty string.
        /// </summary>
        private static string GetOSOInfo(AbstractOrderListItem order)
        {
            if (order?.Parent != null)
            {
                return $"Main: {FormatOrderID(order.Parent)}"; 
            }

            if (order?.Linked != null)
            {
                return $"Link: {FormatOrderID(order.Linked)}" + (order.Linked.OCO == null ? "" : $", {FormatOrderID(order.Linked.OCO)}");
            }
            
            return "";
        }

        /// <summary>
        /// A non-root order in a strategy shows the root's ID, or empty text if the strategy has no
        /// root. The root order itself shows the strategy type passed through CamelFormatter,
        /// followed by " root".
        /// </summary>
        private static string GetStrategyInfo(AbstractOrderListItem order)
        {
            if (order?.Strategy != null)
            {
                BRIRETO.Api.Strategies.Strategy strategy = order.Strategy;

                if (!Equals(order.Order, strategy.RootOrder))
                {
                    return strategy.RootOrder == null ? string.Empty : $"Linked to #{strategy.RootOrder.ID}";
                }

                return $"{Singleton<CamelFormatter<string>>.Instance.Format(strategy.Type)} root";
            }

            return string.Empty;
        }

        /// <summary>
        /// Null gives an empty string; otherwise the result is "#", the ID, and the order's
        /// ToString text in parentheses.
        /// </summary>
        private static string FormatOrderID(IOrder item) => item == null ? "" : $"#{item.ID} ({item})";
    }
}
