/*
 * Handles extended fill data, which links a fill on one order to a child order. It finds the order
 * and fill named in the message and copies the fill into the child order's fills when that child
 * exists. Outside initialisation it also queues order-filled events for both through the defer
 * callback. Lookup failures come back as a list of messages instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using LanguageExt;

namespace BRIRETO.Api.Impl.Orders.Fills
{
    class ProcessFillExtendedData : IProcessFillExtendedData
    {
        private readonly IOrders _orders;
        private readonly IRaiseOrderFilledEvent _raiseOrderFilledEvent;

        public ProcessFillExtendedData(IOrders orders, IRaiseOrderFilledEvent raiseOrderFilledEvent)
        {
            _orders = orders;
            _raiseOrderFilledEvent = raiseOrderFilledEvent;
        }

        public IReadOnlyList<string> Process(OrderFillExtendedDataMsg response, Action<Action> defer)
        {
            return Process(response, false, defer).FailAsEnumerable().ToList();
        }

        /// <summary>
        /// Init mode passes a null defer; with isInit true, every call that would invoke it is
        /// skipped.
        /// </summary>
        public IReadOnlyList<string> ProcessInit(OrderFillExtendedDataMsg response)
        {
            return Process(response, true, null).FailAsEnumerable().ToList();
        }

        /// <summary>
        /// A missing order or fill ends the chain with a failure message, and nothing is changed or
        /// raised in that case.
        /// </summary>
        Validation<string, Unit> Process(OrderFillExtendedDataMsg response, bool isInit, Action<Action> defer)
        {
            return _orders
                .Get(OrderID.Create(response.OrderID))
                .ToValidation($"Order {response.OrderID} not found for extended data")
                .Bind(order => Process(response, isInit, defer, order));
        }

        Validation<string, Unit> Process(OrderFillExtendedDataMsg response, bool isInit, Action<Action> defer, Order order)
        {
            return 
                order.Fills
                     .Lookup(FillID.Create(response.FillID))
                     .ToValidation($"Fill {response.FillID} not found in order {response.OrderID} for fill extended data")
                         .Map(fill =>
                                    {
                                        Process(response, isInit, defer, order, fill);
                                        return Unit.Default;
                                    });
        }

        void Process(OrderFillExtendedDataMsg response, bool isInit, Action<Action> defer, Order order, Fill fill)
        {
            if (!isInit) RaiseOrderFilledEvent(order, fill, defer);

            // A child order that is not found is skipped without any error being reported.
            _orders.Get(OrderID.Create(response.ChildOrderID))
                   .IfSome(child =>
                           {
                               child.Fills.AddOrUpdate(fill);
                               if (!isInit) RaiseOrderFilledEvent(child, fill, defer);
                           });
        }

        void RaiseOrderFilledEvent(Order child, Fill fill, Action<Action> defer)
        {
            // The ToClient conversions run when the deferred action executes, not when it is
            // queued.
            defer(() => _raiseOrderFilledEvent.Raise(child.ToClient(), fill.ToClient()));
        }
    }
}
