/*
 * Offers weakly held versions of the average-position, account-summary and order-filled events, so
 * subscribers that never unsubscribe can still be collected. Each nested wrapper subscribes once,
 * and strongly, to its source event in its constructor. From then on it forwards every
 * notification to a WeakHandlers list. The public event accessors only add to or remove from those
 * lists. Forwarded notifications use the standard EventHandler signature and carry the wrapper
 * instance as sender, not the client.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Orders;

namespace BRIRETO.Api.Impl.Events
{
    internal class WeakEventStore : IWeakAvgPositionChangedEvent, IWeakAccountSummaryChangedEvent,
        IWeakOrderFilledEvent
    {
        private readonly AvgPositionChangedEventWrapper _avgPositionChangedEvent;
        private readonly AccountSummaryChangedEventWrapper _accountSummaryChangedEvent;
        private readonly OrderFilledEventWrapper _orderFilledEvent;

        /// <summary>
        /// All three source subscriptions are made here and never removed. The wrappers therefore
        /// live as long as their sources do.
        /// </summary>
        public WeakEventStore(IAvgPositionChangedEvent avgPositionChangedEvent,
            IAccountSummaryChangedEvent accountSummaryChangedEvent,
            IOrderFilledEvent orderFilledEvent)
        {
            _avgPositionChangedEvent = new AvgPositionChangedEventWrapper(avgPositionChangedEvent);
            _accountSummaryChangedEvent = new AccountSummaryChangedEventWrapper(accountSummaryChangedEvent);
            _orderFilledEvent=new OrderFilledEventWrapper(orderFilledEvent);
        }

        public event EventHandler<PositionChangedEventArgs> AvgPositionChanged
        {
            add { _avgPositionChangedEvent.AvgPositionChanged.Add(value); }
            remove { _avgPositionChangedEvent.AvgPositionChanged.Remove(value); }
        }

        public event EventHandler<AccountSummaryChangedEventArgs> AccountSummaryChanged
        {
            add { _accountSummaryChangedEvent.AccountSummaryChanged.Add(value); }
            remove { _accountSummaryChangedEvent.AccountSummaryChanged.Remove(value); }
        } 
        
        public event EventHandler<OrderFilledEventArgs> OrderFilled
        {
            add { _orderFilledEvent.OrderFilled.Add(value); }
            remove { _orderFilledEvent.OrderFilled.Remove(value); }
        }

        private class AvgPositionChangedEventWrapper
        {
            public readonly WeakHandlers<PositionChangedEventArgs> AvgPositionChanged = new WeakHandlers<PositionChangedEventArgs>();

            public AvgPositionChangedEventWrapper(IAvgPositionChangedEvent avgPositionChangedEvent)
            {
                avgPositionChangedEvent.AvgPositionChanged += OnAvgPositionChanged;
            }

            private void OnAvgPositionChanged(ITalriTia client, PositionChangedEventArgs e)
            {
                // The sender becomes this wrapper, so handlers cannot get the ITalriTia client
                // from the sender.
                AvgPositionChanged.Invoke(this, e);
            }
        }

        private class AccountSummaryChangedEventWrapper
        {
            public readonly WeakHandlers<AccountSummaryChangedEventArgs> AccountSummaryChanged = new WeakHandlers<AccountSummaryChangedEventArgs>();

            public AccountSummaryChangedEventWrapper(IAccountSummaryChangedEvent accountSummaryChangedEvent)
            {
                accountSummaryChangedEvent.AccountSummaryChanged += OnAccountSummaryChanged;
            }

            private void OnAccountSummaryChanged(ITalriTia client, AccountSummaryChangedEventArgs e)
            {
                AccountSummaryChanged.Invoke(this, e);
            }
        }

        private class OrderFilledEventWrapper
        {
            public readonly WeakHandlers<OrderFilledEventArgs> OrderFilled = new WeakHandlers<OrderFilledEventArgs>();

            public OrderFilledEventWrapper(IOrderFilledEvent orderFilledEvent)
            {
                orderFilledEvent.OrderFilled += OnOrderFilled;
            }

            private void OnOrderFilled(ITalriTia client, OrderFilledEventArgs e)
            {
                OrderFilled.Invoke(this, e);
            }
        }

        /// <summary>Handlers whose targets are held weakly, so a listener that is not unsubscribed can still be collected.</summary>
        private class WeakHandlers<TArgs>
        {
            /// <summary>
            /// Each entry keeps the method plus a weak reference to its target. A static handler
            /// has a null target, is stored with a null reference, and is never pruned.
            /// </summary>
            private readonly List<(WeakReference Target, System.Reflection.MethodInfo Method)> _handlers = new List<(WeakReference, System.Reflection.MethodInfo)>();

            public void Add(EventHandler<TArgs> handler)
            {
                lock (_handlers) _handlers.Add((handler.Target == null ? null : new WeakReference(handler.Target), handler.Method));
            }

            public void Remove(EventHandler<TArgs> handler)
            {
                // Removes every entry that matches both method and target. A handler added twice
                // is therefore removed by a single Remove. Entries whose target is already
                // collected never match and are pruned later by Invoke.
                lock (_handlers) _handlers.RemoveAll(h => h.Method == handler.Method && h.Target?.Target == handler.Target);
            }

            public void Invoke(object sender, TArgs e)
            {
                var live = new List<EventHandler<TArgs>>();
                lock (_handlers)
                {
                    // Dead entries are pruned only here, when an event fires. A list for an event
                    // that never fires keeps its dead entries.
                    _handlers.RemoveAll(h => h.Target != null && !h.Target.IsAlive);
                    foreach (var h in _handlers)
                    {
                        var target = h.Target?.Target;
                        // The target can be collected between the IsAlive check and reading
                        // Target. This null test skips it in that case.
                        if (h.Target == null || target != null)
                            live.Add((EventHandler<TArgs>)Delegate.CreateDelegate(typeof(EventHandler<TArgs>), target, h.Method));
                    }
                }
                // Handlers run outside the lock, so a handler can call Add or Remove without
                // deadlocking. The delegates in live hold strong references, which keep each
                // target alive for the duration of its call.
                live.ForEach(handler => handler(sender, e));
            }
        }
    }
}
