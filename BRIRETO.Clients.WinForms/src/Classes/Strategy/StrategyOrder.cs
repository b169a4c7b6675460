/*
 * Adapts the client API's orders, drafts, versions, quotes, commands, fills and contracts to the
 * interfaces of the order strategy domain. Each wrapper holds a reference to the API object and
 * reads its values on every property access. Enums are converted with ToOrderStrategies or ToApi,
 * and missing prices become 0. StrategyOrder is the central wrapper: its draft methods build UI
 * order drafts that StrategyDraft carries, and its contract members produce ContractKey values
 * that compare by contract ID.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.Values;
using BRIRETO.Clients.WinForms.Values;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Subscriptions;
using CommandType = BRIRETO.Domain.OrderStrategies.Values.CommandType;
using IContract = BRIRETO.Domain.OrderStrategies.Values.IContract;
using IFill = BRIRETO.Domain.OrderStrategies.IFill;

namespace BRIRETO.Clients.WinForms.Classes.Strategy
{
    public class StrategyOrder : IStrategyOrder
    {
        /// <summary>
        /// Public so that strategy actions can reach the API order, as SendOrder does for its
        /// reference order.
        /// </summary>
        public readonly IOrder Order;

        public StrategyOrder(IOrder order, string name = null)
        {
            Order = order;
            // Defaults to the order ID as text, which is the same naming ScaleAction uses.
            Name = name ?? order.ID.ToString();
        }

        public int FilledQuantity => Order.Fills.TotalQuantity;
        public int Quantity => Order.Quantity;
        public OrderState State => Order.CurrentState.ToOrderStrategies();
        public bool IsFinalState => Order.IsFinalState;
        public OrderType Type => Order.Type.ToOrderStrategies();
        /// <summary>
        /// A plain stored value; nothing in this wrapper sets or reads it.
        /// </summary>
        public int DependentFilledQty { get; set; }
        public double AvgFillPrice => Order.Fills.AvgPrice;
        public double Price => Order.Price.GetValueOrDefault();
        public double Price2 => Order.Price2.GetValueOrDefault();
        public int ID => (Order.ID).Value;
        /// <summary>
        /// A new wrapper is built on each read, so contracts should be compared through their keys
        /// rather than by reference.
        /// </summary>
        public IContract Contract => new StrategyContract(Order.Contract);
        public bool HasPendingCommands => Order.Commands.Pending != null;
        public bool IsFilled => Order.IsFilled;
        public bool IsBuySide => Order.IsBuySide;
        public string Name { get; }

        public IEnumerable<IOrderCommand> Commands => Order.Commands.Select(c => new StrategyCommand(c) as IOrderCommand);
        public IContractKey ContractKey => new ContractKey(Order.Contract.ID.Value, Order.Contract.IsPit);

        /// <summary>
        /// Locks on the wrapped API order object, so every wrapper around the same order shares one
        /// lock. With enterLock false, the lock is returned without being entered.
        /// </summary>
        public Lock<object> Lock(bool enterLock = true)
        {
            var l = new Lock<object>(Order);
            if (enterLock) l.Enter();
            return l;
        }

        public IOrderVersion GetActiveVersion()
        {
            return new StrategyVersion(Order.Versions.Current);
        }

        public IOrderDraft CreateDraft(int strategyID = 0, string orderName = null, bool rootOrder = false, OrderSide? side = null, int? quantity = null, OrderType? type = null, double? price = null, double? price2 = null, OrderFlags? flags = null)
        {
            // An existing order yields a modify draft preloaded from it, and a null order gives an
            // empty new-order draft. Only arguments that have a value overwrite fields; for
            // example, passing just quantity 5 keeps the side, type, prices and flags.
            UIOrderDraft draft = Order != null ? new UIModifyOrderDraft(Global.Global.Client, Order) : new UINewOrderDraft();
            if (side.HasValue) draft.Side = side.Value.ToApi();
            if (quantity.HasValue) draft.Quantity = quantity.Value;
            if (type.HasValue) draft.Type = type.Value.ToApi();
            if (price.HasValue) draft.Price = price;
            if (price2.HasValue) draft.Price2 = price2;
            if (flags.HasValue) draft.Flags = flags.Value.ToApi();

            return new StrategyDraft(draft);
        }

        public IOrderDraft CreateChildDraft(int parentId, int strategyID = 0, string orderName = null, bool rootOrder = false, OrderSide? side = null, int? quantity = null, OrderType? type = null, double? price = null, double? price2 = null, OrderFlags? flags = null)
        {
            // Always a new-order draft. The account, allocation block and contract come from this
            // order, and each other field takes the argument when one is given or else this
            // order's value.
            return new StrategyDraft(new UINewOrderDraft
            {
                Account = LanguageExt.Prelude.Optional(Order.Account),
                UIAllocationBlock = Order.AllocationBlock?.ToUI(),
                Contract = Order.Contract,
                Side = side?.ToApi() ?? Order.Side,
                Quantity = quantity ?? Order.Quantity,
                Type = type?.ToApi() ?? Order.Type,
                Price = price ?? Order.Price,
                Price2 = price2 ?? Order.Price2,
                Flags = flags?.ToApi() ?? Order.Flags,
            });
        }
    }

    public class StrategyDraft : IOrderDraft
    {
        internal UIOrderDraft Draft { get; }
        public StrategyDraft(UIOrderDraft draft)
        {
            Draft = draft;
        }    

        /// <summary>
        /// A missing draft price reads as 0.
        /// </summary>
        public double OrderPrice => Draft.Price.GetValueOrDefault();
        public double OrderPrice2 => Draft.Price2.GetValueOrDefault();
        public int OrderQuantity => Draft.Quantity;
        public OrderType OrderType => Draft.Type.ToOrderStrategies();
        /// <summary>
        /// Always reports false, and any assignment is discarded.
        /// </summary>
        public bool Held { get => false; set { } }
    }

    public class ContractKey : IContractKey
    {
        private readonly ContractID _id;

        public ContractKey(ContractID id)
        {
            _id = id;
        }

        public ContractKey(int id, bool pit)
        {
            _id = ContractID.Create(id, pit);
        }

        /// <summary>
        /// Any object that is not a ContractKey is compared against null. Two keys built separately
        /// for the same contract ID and pit flag are equal, which matches GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            return _id.Equals((obj as ContractKey)?._id);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public int ID => _id.Value;

        public bool Pit => _id.IsPit;
    }

    public class StrategyVersion : IOrderVersion
    {
        internal readonly IVersion Version;

        public StrategyVersion(IVersion version)
        {
            Version = version;
        }

        public OrderFlags Flags => Version.Flags.ToOrderStrategies();
        public OrderType Type => Version.Type.ToOrderStrategies();
        /// <summary>
        /// Unset price fields of the current version read as 0.
        /// </summary>
        public double Price => Version.Price.GetValueOrDefault();
        public double Price2 => Version.Price2.GetValueOrDefault();
        public int Quantity => Version.Quantity;
    }

    public class StrategyQuote : IQuote
    {
        public readonly IPrice Quote;

        public StrategyQuote(IPrice q)
        {
            Quote = q;
        }

        /// <summary>
        /// Each price is null unless its bit is set in the quote's Fields mask, so an absent field
        /// comes back as null rather than as a number.
        /// </summary>
        public double? LastPrice => (Quote.Fields & PriceFields.LastPrice) != 0 ? Quote.LastPrice : (double?)null;
        public double? AskPrice => (Quote.Fields & PriceFields.AskPrice) != 0 ? Quote.AskPrice : (double?)null;
        public double? BidPrice => (Quote.Fields & PriceFields.BidPrice) != 0 ? Quote.BidPrice : (double?)null;
    }

    public class StrategyTick : ITick
    {
        public float Price { get; set; }
    }

    public class StrategyCommand : IOrderCommand
    {
        public readonly ICommand Command;

        public StrategyCommand(ICommand command)
        {
            Command = command;
        }

        public CommandType Type => Command.Type.ToOrderStrategies();
    }

    public class StrategyFill : IFill
    {
        public readonly BRIRETO.Api.Orders.Fills.IFill Fill;

        public StrategyFill(BRIRETO.Api.Orders.Fills.IFill fill)
        {
            Fill = fill;
        }

        public int ID => (Fill.ID).Value;
        public int OrderID => (Fill.Order.ID).Value;
    }

    public class StrategyContract : IContract
    {
        internal readonly BRIRETO.Api.Contracts.IContract Contract;

        internal StrategyContract(BRIRETO.Api.Contracts.IContract contract)
        {
            Contract = contract;
        }

        public double TickSize => Contract.TickSize;
        /// <summary>
        /// Fixed at false for every contract.
        /// </summary>
        public bool IsICE => false;
        /// <summary>
        /// The kind is taken from the base contract, not from this contract itself.
        /// </summary>
        public ContractKind ContractKind => Contract.BaseContract.ContractKind.ToOrderStrategies();
        public string Symbol => Contract.Symbol;
        public IContractKey Key => new ContractKey(Contract.ID.Value, Contract.IsPit);
    }
}
