/*
 * Builds order objects from order-created messages and links them, either as a full initial load
 * or one message at a time. ProcessInit empties the store, creates every order whose contract and
 * account can be found, and adds them. Only after that does it apply parent, OCO and reference
 * links, because each link needs both of its orders already stored. Process either updates an
 * order already known under the message's ID or creates, stores and links a new one. Each stored
 * order is also attached to its trader and, when the message names a root, to that root's AB
 * children.
 */
namespace BRIRETO.Api.Impl.Orders
{
    using System.Collections.Generic;
    using Api.Accounts;
    using Api.Contracts;
    using Api.Orders;
    using Accounts.Wash;
    using Contracts;
    using Events;
    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;
    using Logging;
    using Messages;
    using Msgs.Order.Received.Orders;
    using Msgs.Orders;
    using Traders;
    using Utils;

    internal class ProcessOrderCreated : IProcessOrderCreated
    {
        private readonly IOrders _orders;
        private readonly ITraders _traders;
        private readonly IContracts _contracts;
        private readonly IGetAccountOrWash _getAccountOrWash;
        private readonly IUpdateOrderLinks _updateOrderLinks;
        private readonly IRaiseOrderStateChangedEvent _raiseOrderStateChangedEvent;
        private readonly IApiLog _log;

        public ProcessOrderCreated(IOrders orders, ITraders traders, IContracts contracts, IGetAccountOrWash getAccountOrWash, IUpdateOrderLinks updateOrderLinks, IRaiseOrderStateChangedEvent raiseOrderStateChangedEvent, IApiLog log)
        {
            _orders = orders;
            _traders = traders;
            _contracts = contracts;
            _getAccountOrWash = getAccountOrWash;
            _updateOrderLinks = updateOrderLinks;
            _raiseOrderStateChangedEvent = raiseOrderStateChangedEvent;
            _log = log;
        }

        public void ProcessInit(List<OrderCreatedMsg> orders, List<OrderLinkMsg> orderLinkMsgs, List<OcoOrderLinkMsg> ocoOrderLinkMsgs)
        {
            _orders.Clear();

            // Choose keeps only the messages that convert to an order; the others are dropped
            // after CreateOrder has passed their failure text to the log.
            orders.Choose(CreateOrder).ForEach(AddOrder);
            UpdateOrdersLinks(orderLinkMsgs);
            UpdateOrdersLinks(ocoOrderLinkMsgs);

            // RefOrderID parents are set in a second pass, when every created order is already
            // stored. Messages whose order failed to convert find nothing here and are skipped.
            orders.ForEach(msg => _orders.Get(OrderID.Create(msg.OrderID)).IfSome(order => UpdateParentOrder(order, msg.RefOrderID)));
        }

        public void Process(OrderCreatedMsg msg)
        {
            // A known ID means the order already exists. Only its trader is refreshed, a
            // state-changed event is raised with its current state, and AB links are set. Parent
            // and OCO links from the message are applied only to a new order, and the new-order
            // path raises no event.
            _orders.Get(OrderID.Create(msg.OrderID)).Match(
                order =>
                {
                    order.Trader = _traders.Get(Api.Users.UserID.Create(msg.UserID));
                    RaiseOrderStateChanged(order);
                    UpdateABOrderLinks(msg, order);
                },
                () =>
                {
                    CreateOrder(msg).IfSome(
                        apiOrder =>
                        {
                            AddOrder(apiOrder);

                            msg.ParentOrderID.Optional().IfSome(parentOrderID =>
                            {
                                _updateOrderLinks.UpdateParent(apiOrder, parentOrderID);
                            });

                            msg.OcoFirstOrderID.Optional().IfSome(firstOrderID =>
                            {
                                _updateOrderLinks.UpdateOco(apiOrder, firstOrderID);
                            });

                            UpdateABOrderLinks(msg, apiOrder);
                            UpdateParentOrder(apiOrder, msg.RefOrderID);
                        });
                });
        }

        private void RaiseOrderStateChanged(Order order)
        {
            _raiseOrderStateChangedEvent.Raise(order.ToClient(), order.CurrentState);
        }

        private void UpdateABOrderLinks(OrderCreatedMsg msg, Order apiOrder)
        {
            msg.RootABOrderID.Optional().IfSome(abID =>
            {
                UpdateABOrderLinks(abID, apiOrder);
            });
        }

        /// <summary>
        /// The root's ABChildren is an Option, and None is logged as an account that does not take
        /// AB orders. The key check keeps a repeated message from adding the same child twice. The
        /// child's ABParent is set in either case.
        /// </summary>
        private void UpdateABOrderLinks(int rootABOrderID, Order apiOrder)
        {
            _orders.Get(OrderID.Create(rootABOrderID)).Match(root =>
                root.ABChildren.Match(children =>
                {
                    if (!children.ContainsKey(apiOrder.ID))
                        children.Add(apiOrder.ID, apiOrder);

                    apiOrder.ABParent = root;
                },
                () => { _log.LogCore($"Root order {root.ID} account incompatible with AB orders"); }),
            () => _log.LogCore($"Root order {rootABOrderID} not found for {apiOrder.ID}")
                );
        }

        /// <summary>
        /// Stores the order and, when it has a trader, also adds it to that trader's order list.
        /// </summary>
        private void AddOrder(Order order)
        {
            _orders.Add(order);
            order.Trader.IfSome(trader => { trader.Orders.Add(order); });
        }

        private Option<Order> CreateOrder(OrderCreatedMsg msg)
        {
            return AcquireContract(msg).SelectMany(
                         contract => AcquireAccountOrWash(msg),
                         (contract, account) => MessageToDomainTransforms.ToDomain(id => _traders.Get(Api.Users.UserID.Create(id)), contract, account, msg))
                      .ToOption(_log.LogCore);
        }

        private Validation<string, Accounts.Account> AcquireAccountOrWash(OrderCreatedMsg msg)
        {
            return _getAccountOrWash.Get(AccountID.Create(msg.AccountID)).ToValidation($"Order {msg.OrderID} account {msg.AccountID} not found");
        }

        private Validation<string, Contract> AcquireContract(OrderCreatedMsg msg)
        {
            return _contracts.Get(ContractID.Create(msg.ContractID)).ToValidation($"Order {msg.OrderID} contract {msg.ContractID} not found");
        }

        /// <summary>
        /// IDs of zero or below mean there is no parent. For example, RefOrderID 0 sets nothing,
        /// while 42 links the child to order 42 if that order is stored. The link is set on both
        /// sides: the child's ParentOrder and the parent's SubOrders.
        /// </summary>
        private void UpdateParentOrder(Order childOrder, int parentOrderID)
        {
            parentOrderID.Optional().Where(id => id > 0)
                .Map(OrderID.Create).Bind(parentID => _orders.Get(parentID)).IfSome(parent =>
                {
                    childOrder.ParentOrder = parent;
                    parent.SubOrders.Add(childOrder);
                });
        }

        /// <summary>
        /// A link whose parent or child is not in the store is skipped without being logged.
        /// </summary>
        private void UpdateOrdersLinks(List<OrderLinkMsg> orderLinks)
        {
            orderLinks.ForEach(link =>
            {
                var parent = _orders.Get(OrderID.Create(link.ParentID));
                var child = _orders.Get(OrderID.Create(link.ChildID));

                if (parent.IsSome && child.IsSome)
                    _updateOrderLinks.UpdateParent(child.ValueUnsafe(), parent.ValueUnsafe());
            });
        }

        /// <summary>
        /// As with parent links, an OCO pair is linked only when both orders are stored; otherwise
        /// it is skipped silently.
        /// </summary>
        private void UpdateOrdersLinks(List<OcoOrderLinkMsg> ocoLinks)
        {
            ocoLinks.ForEach(link =>
            {
                var first = _orders.Get(OrderID.Create(link.FirstOrderID));
                var second = _orders.Get(OrderID.Create(link.SecondOrderID));

                if (first.IsSome && second.IsSome)
                    _updateOrderLinks.UpdateOco(first.ValueUnsafe(), second.ValueUnsafe());
            });
        }
    }
}
