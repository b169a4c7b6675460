/*
 * Client-side strategy context that keeps a name-keyed set of strategy orders and forwards order,
 * price and tick activity from the global client as strategy-domain events. The order named "root"
 * anchors StrategyID, MarketPrice and Dump. Each public event attaches its client event only when
 * the first handler is added and detaches it when the last one is removed. Unsubscribe detaches
 * everything at once. After a login completes, orders are fetched again by ID, the set is rebuilt,
 * and OrderReloaded is raised for each order found. Sending methods convert strategy drafts into
 * API drafts through an Option chain before calling the client's order manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Collections.Lists;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.Values;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Utils;
using OrderFilledEventArgs = BRIRETO.Api.Orders.OrderFilledEventArgs;
using BRIRETO.Clients.WinForms.Values;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Classes.Strategy
{
    public class StrategyContext : IStrategyContext
    {
        /// <summary>
        /// This field is only stored and returned through SetExitedPosition and GetExitedPosition;
        /// the context itself does not read it.
        /// </summary>
        private IPositionWrapper _exitedPosition;
        private const string RootOrderName = "root";

        /// <summary>
        /// The order is registered under the name "root", which MarketPrice, StrategyID and Dump
        /// look up.
        /// </summary>
        public StrategyContext(IOrder o)
            : this(new StrategyOrder(o, RootOrderName))
        {
        }

        public StrategyContext(StrategyOrder o)
            : this()
        {
            AddOrder(o);
        }

        /// <summary>
        /// Orders are keyed by name, so AddOrder with an existing name replaces the entry. The
        /// login handler replaces this whole instance rather than editing it.
        /// </summary>
        private SafeSortedList<string, StrategyOrder> _orders = new SafeSortedList<string, StrategyOrder>();

        public StrategyContext()
        {
        }

        public event EventHandler<OrderCommandUpdatedEventArgs> OrderCommandUpdated
        {
            add
            {
                // The check runs before adding, so the client handler is attached only on the
                // change from no handlers to some. The second check stops attachment when a null
                // value is added.
                bool first = _onOrderCommandUpdated == null;
                _onOrderCommandUpdated += value;
                if (first && _onOrderCommandUpdated != null)
                {
                    Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
                }
            }
            remove
            {
                // The client handler is detached only when this removal empties the list. Removing
                // a handler that was never added leaves the delegate non-null, so nothing is
                // detached.
                bool last = _onOrderCommandUpdated != null;
                _onOrderCommandUpdated -= value;
                if (last && _onOrderCommandUpdated == null)
                {
                    Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
                }
            }
        }
        private event EventHandler<OrderCommandUpdatedEventArgs> _onOrderCommandUpdated;

        public event EventHandler<BRIRETO.Domain.OrderStrategies.OrderFilledEventArgs> OrderFilled
        {
            add
            {
                bool first = _onOrderFilled == null;
                _onOrderFilled += value;
                if (first && _onOrderFilled != null)
                {
                    Client.Orders.OrderFilled += TalriTia_OnOrderFilled;
                }
            }
            remove
            {
                bool last = _onOrderFilled != null;
                _onOrderFilled -= value;
                if (last && _onOrderFilled == null)
                {
                    Client.Orders.OrderFilled -= TalriTia_OnOrderFilled;
                }
            }
        }
        private event EventHandler<BRIRETO.Domain.OrderStrategies.OrderFilledEventArgs> _onOrderFilled;

        public event EventHandler<BRIRETO.Domain.OrderStrategies.OrderEventArgs> OrderReloaded
        {
            add
            {
                bool first = _onOrderReloaded == null;
                _onOrderReloaded += value;
                if (first && _onOrderReloaded != null)
                {
                    // Reloading is driven by login completion, so the reload handler runs only
                    // while OrderReloaded has subscribers.
                    Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
                }
            }
            remove
            {
                bool last = _onOrderReloaded != null;
                _onOrderReloaded -= value;
                if (last && _onOrderReloaded == null)
                {
                    Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
                }
            }
        }
        private event EventHandler<BRIRETO.Domain.OrderStrategies.OrderEventArgs> _onOrderReloaded;

        public event EventHandler<BRIRETO.Domain.OrderStrategies.OrderEventArgs> OrderStateChanged
        {
            add
            {
                bool first = _onOrderStateChanged == null;
                _onOrderStateChanged += value;
                if (first && _onOrderStateChanged != null)
                {
                    Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
                }
            }
            remove
            {
                bool last = _onOrderStateChanged != null;
                _onOrderStateChanged -= value;
                if (last && _onOrderStateChanged == null)
                {
                    Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
                }
            }
        }
        private event EventHandler<BRIRETO.Domain.OrderStrategies.OrderEventArgs> _onOrderStateChanged;

        public event EventHandler<PriceReceivedEventArgs> PriceReceived
        {
            add
            {
                bool first = _onPriceReceived == null;
                _onPriceReceived += value;
                if (first && _onPriceReceived != null)
                {
                    Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
                }
            }
            remove
            {
                bool last = _onPriceReceived != null;
                _onPriceReceived -= value;
                if (last && _onPriceReceived == null)
                {
                    Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
                }
            }
        }
        private event EventHandler<PriceReceivedEventArgs> _onPriceReceived;

        public event EventHandler<BRIRETO.Domain.OrderStrategies.TicksReceivedEventArgs> TicksReceived
        {
            add
            {
                bool first = _onTicksReceived == null;
                _onTicksReceived += value;
                if (first && _onTicksReceived != null)
                {
                    Client.Subscriptions.Ticks.TicksReceived += TalriTia_OnTicksReceived;
                }
            }
            remove
            {
                bool last = _onTicksReceived != null;
                _onTicksReceived -= value;
                if (last && _onTicksReceived == null)
                {
                    Client.Subscriptions.Ticks.TicksReceived -= TalriTia_OnTicksReceived;
                }
            }
        }
        private event EventHandler<BRIRETO.Domain.OrderStrategies.TicksReceivedEventArgs> _onTicksReceived;

        /// <summary>
        /// This reads the last price of the root order's contract, so it depends on a root order
        /// being registered.
        /// </summary>
        public double MarketPrice => _orders[RootOrderName].Order.Contract.CurrentPrice.LastPrice;

        /// <summary>
        /// Each call returns new wrappers built from a copy of the values, with null names, so the
        /// names registered here are not carried over.
        /// </summary>
        public IEnumerable<IStrategyOrder> Orders =>
            _orders.CopyValues.Select(o => new StrategyOrder(o.Order, null));

        /// <summary>
        /// The result is 0 when the root entry holds null.
        /// </summary>
        public int StrategyID => _orders[RootOrderName]?.ID ?? 0;

        private ITalriTia Client => Global.Global.Client;

        public IStrategyOrder this[string orderName] => _orders.TryGetValue(orderName, out var order) ? order : null;

        /// <summary>
        /// This is a linear scan over the orders; the first order with the ID is returned, or null
        /// if none matches.
        /// </summary>
        public IStrategyOrder this[int orderID] => _orders.LockedValues.FirstOrDefault(order => order.ID == orderID);

        public virtual void AddOrder(IStrategyOrder order)
        {
            // Because of the as cast, an order that is not a StrategyOrder is stored as null under
            // its name. The login handler skips such entries.
            _orders[order.Name] = order as StrategyOrder;
        }

        public void CancelOrder(IStrategyOrder order)
        {
            // Only the cancel request is sent; the order stays in the set until RemoveOrder is
            // called.
            Client.Orders.CancelOrder(OrderID.Create((int)order.ID));
        }

        public void ClearOrders()
        {
            _orders.Clear();
        }

        public string Dump()
        {
            // The root key is checked first so that no index runs on a missing root. For example,
            // a root with ID 12 on account 3 gives "Strategy#12, Root#12, Acc#3".
            var rootKeyExist = _orders.ContainsKey(RootOrderName);
            return $"Strategy#{(rootKeyExist ? StrategyID : 0)}, " +
                   $"Root#{(rootKeyExist ? _orders[RootOrderName].ID.ToString() : "null")}, " +
                   $"Acc#{(rootKeyExist ? _orders[RootOrderName].Order.Account.ID.ToString() : "null")}";
        }

        public void Execute(params StrategyAction[] actions)
        {
            Execute((IEnumerable<StrategyAction>)actions);
        }

        public void Execute(IEnumerable<StrategyAction> actions)
        {
            // Actions run in sequence order, and each one receives this context.
            actions.NotNull().ForEach(a => a.Execute(this));
        }

        public IPositionWrapper GetExitedPosition()
        {
            return _exitedPosition;
        }

        public IOrderCommand ModifyOrder(IStrategyOrder order, IOrderDraft draft, bool activate)
        {
            var manager = Client.Orders;
            // The modification starts from the client's current copy of the order, fetched by ID,
            // and takes quantity, price and order type from the draft. A Price2 of exactly 0.0 is
            // treated as unset and passed as null.
            var modif = manager.ModifyOrder(new ModifyOrderDraftBuilder()
                .FromOrder(Client.Orders.Get(OrderID.Create(order.ID)))
                .WithQuantity(draft.OrderQuantity)
                .WithPrice(draft.OrderPrice)
                .WithPrice2(draft.OrderPrice2 != 0.0 ? draft.OrderPrice2 : (double?)null)
                .WithOrderType(draft.OrderType.ToApi())
                .Build());

            // Only the first command of the modification result is returned.
            return new StrategyCommand(modif.Commands.First());
        }

        public void RemoveOrder(int orderID)
        {
            // The pairs are copied to a list before removal, so the dictionary is not changed
            // while it is being searched. Only the first entry with the ID is removed, and an
            // unknown ID does nothing.
            _orders.LockedDictionary
                .ToList()
                .FirstOrNone(o => o.Value.ID == orderID)
                .IfSome(pair => _orders.Remove(pair.Key));
        }

        public IQuote RequestPrice(IContractKey contractKey)
        {
            // This is a one-time snapshot of the contract's current price; no subscription is
            // made.
            return new StrategyQuote(Client.Contracts.Get(ToKey(contractKey)).CurrentPrice);
        }

        public IStrategyOrder[] SendOcoOrders(IOrderDraft leg1, IOrderDraft leg2)
        {
            // ValueUnsafe extracts each converted draft without checking for None before the
            // drafts reach the client.
            return SendOcoOrders(ToApi(leg1).ValueUnsafe(), ToApi(leg2).ValueUnsafe()).ToArray();
        }

        public IStrategyOrder SendOrder(IOrderDraft draft)
        {
            return new StrategyOrder(Client.Orders.SendOrder(ToApi(draft).ValueUnsafe()), null);
        }

        public IStrategyOrder[] SendOsoOrders(IOrderDraft main, IOrderDraft other, IOrderDraft oco)
        {
            // The oco leg stays an Option here and is unwrapped only in the private overload.
            return SendOsoOrders(ToApi(main).ValueUnsafe(), ToApi(other).ValueUnsafe(), ToApi(oco));
        }

        public void SetExitedPosition(IPositionWrapper pos)
        {
            _exitedPosition = pos;
        }

        public SubscriptionKey SubscribePrice(IContractKey contractKey)
        {
            Client.Subscriptions.Price.Subscribe(ToKey(contractKey));

            return new SubscriptionKey(contractKey, SubscriptionType.Price);
        }

        public SubscriptionKey SubscribeTicks(IContractKey contractKey)
        {
            // The returned subscription is stored in MetaData so that Unsubscribe can cancel it
            // directly.
            var subscription = Client.Subscriptions.Ticks.Subscribe(ToKey(contractKey),
                                                                    Client.Subscriptions.Ticks.Duration.Create(0));

            return new SubscriptionKey(contractKey, SubscriptionType.Tick)
            {
                MetaData = subscription
            };
        }

        public void Unsubscribe(SubscriptionKey key)
        {
            // Price subscriptions carry no MetaData, so this falls back to the first client
            // subscription whose contract ID matches. First throws if there is none.
            if (key.MetaData is ISubscription sub)
            {
                sub.Unsubscribe();
            }
            else
            {
                Client.Subscriptions
                    .Get()
                    .First(s => s.Contract.ID.Equals(ToKey(key.ContractKey)))
                    .Unsubscribe();
            }
        }

        public void Unsubscribe()
        {
            // The client handlers are detached unconditionally and the backing delegates are
            // nulled, so a later add sees itself as first and attaches again.
            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
            Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
            Client.Orders.OrderFilled -= TalriTia_OnOrderFilled;
            Client.Subscriptions.Ticks.TicksReceived -= TalriTia_OnTicksReceived;
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            _onOrderReloaded = null;
            _onOrderStateChanged = null;
            _onOrderCommandUpdated = null;
            _onOrderFilled = null;
            _onTicksReceived = null;
            _onPriceReceived = null;
        }

        private static Option<BRIRETO.Api.Orders.Drafts.OrderDraft> ToApi(IOrderDraft draft)
        {
            // A null draft gives None from Optional. The chain then narrows to a StrategyDraft
            // whose inner draft is a UINewOrderDraft, and that draft's ToApi produces the result.
            return Prelude.Optional(draft)
                .Cast<IOrderDraft, StrategyDraft>()
                .Map(d => d.Draft)
                .Cast<Clients.WinForms.Classes.Drafts.UIOrderDraft, Clients.WinForms.Classes.Drafts.UINewOrderDraft>()
                .Bind(d => d.ToApi());
        }

        private static ContractID ToKey(IContractKey contractKey)
        {
            // The API contract ID combines the key's ID and Pit.
            return ContractID.Create(contractKey.ID, contractKey.Pit);
        }

        private static IStrategyOrder ToStrategyOrder(IOrder o)
        {
            return new StrategyOrder(o, null);
        }

        private StrategyOrder GetStrategyOrderFor(IOrder order)
        {
            // A registered order is found by ID so that the event carries its named wrapper. Any
            // other client order gets a fresh unnamed wrapper, so events are raised for every
            // order the client reports, not only this strategy's.
            return _orders.LockedValues.Find(o => o.ID == order.ID.Value).IfNone(new StrategyOrder(order, null));
        }

        private void TalriTia_OnCommandUpdated(ITalriTia client, CommandUpdatedEventArgs e)
        {
            _onOrderCommandUpdated?.Invoke(this,
                                           new OrderCommandUpdatedEventArgs(GetStrategyOrderFor(e.Order),
                                                                            new StrategyCommand(e.Command),
                                                                            new StrategyVersion(e.Command.Version)));
        }

        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs e)
        {
            // Only entries whose order the client still returns after login survive, and each new
            // wrapper keeps its old key as its name. For example, with "root" and "stop"
            // registered and "stop" no longer returned, only "root" remains and one OrderReloaded
            // is raised.
            var orders = new List<StrategyOrder>();
            var reloadedOrders = new SafeSortedList<string, StrategyOrder>();
            foreach (var key in _orders.Keys)
            {
                var order = _orders[key];
                if (order == null)
                {
                    continue;
                }
                var newOrder = Client.Orders.Get(OrderID.Create((int) order.ID));
                if (newOrder == null)
                {
                    continue;
                }
                var newOrderWrapper = new StrategyOrder(newOrder, key);
                orders.Add(newOrderWrapper);
                reloadedOrders[key] = newOrderWrapper;
            }

            _orders.Clear();
            // The reloaded set is swapped in before the events fire, so handlers see the rebuilt
            // orders.
            _orders = reloadedOrders;

            foreach (var order in orders)
            {
                _onOrderReloaded?.Invoke(this, new Domain.OrderStrategies.OrderEventArgs(order));
            }
        }

        private void TalriTia_OnOrderFilled(ITalriTia client, OrderFilledEventArgs e)
        {
            _onOrderFilled?.Invoke(this, new BRIRETO.Domain.OrderStrategies.OrderFilledEventArgs(GetStrategyOrderFor(e.Order),
                                                                                            new StrategyFill(e.Fill)));
        }

        private void TalriTia_OnOrderStateChanged(ITalriTia client, OrderStateChangedEventArgs e)
        {
            _onOrderStateChanged?.Invoke(this, new BRIRETO.Domain.OrderStrategies.OrderEventArgs(GetStrategyOrderFor(e.Order)));
        }

        private void TalriTia_OnPriceChanged(ITalriTia client, PriceChangedEventArgs e)
        {
            // The key is rebuilt from the event's contract ID, and every client price change is
            // forwarded, whichever code made the subscription.
            _onPriceReceived?.Invoke(this, new PriceReceivedEventArgs(new SubscriptionKey(new ContractKey(e.Contract.ID),
                SubscriptionType.Price), new StrategyQuote(e.Price)));
        }

        private void TalriTia_OnTicksReceived(ITalriTia client, BRIRETO.Api.Subscriptions.Ticks.TicksReceivedEventArgs e)
        {
            // Only the price of each incoming tick is copied into the strategy ticks.
            _onTicksReceived?.Invoke(this,
                                     new BRIRETO.Domain.OrderStrategies.TicksReceivedEventArgs(new SubscriptionKey(new ContractKey(e.Subscription.Contract.ID), SubscriptionType.Tick),
                                                                e.Ticks.Select(tick => (ITick)new StrategyTick{ Price = tick.Price }).ToArray()));
        }

        private IStrategyOrder[] SendOcoOrders(BRIRETO.Api.Orders.Drafts.OrderDraft leg1, BRIRETO.Api.Orders.Drafts.OrderDraft leg2)
        {
            return Client.Orders.SendOCOOrders(leg1, leg2).Select(ToStrategyOrder).ToArray();
        }

        private IStrategyOrder[] SendOsoOrders(BRIRETO.Api.Orders.Drafts.OrderDraft main, BRIRETO.Api.Orders.Drafts.OrderDraft other, Option<BRIRETO.Api.Orders.Drafts.OrderDraft> oco)
        {
            // The orders are grouped with HoldUntilFirstOrderFill, and the oco leg is unwrapped
            // with ValueUnsafe at this point.
            return Client.Orders.SendOSOOrders(main, other, oco.ValueUnsafe(), OSOGroupingMethod.HoldUntilFirstOrderFill)
                         .Select(ToStrategyOrder).ToArray();
        }
    }
}
