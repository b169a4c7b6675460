/*
 * Calls a handler with a contract once that contract has a price, or after a timeout. A contract
 * that already has a price is passed straight back. Otherwise the handler is queued under the
 * contract ID, a price subscription is requested, and the price and disconnect events are hooked
 * when the first handler is queued. A price change releases all handlers for that contract. A
 * periodic sweep releases single handlers older than the timeout, even if there is still no price.
 * Handlers are posted through a shared InvokeControl, the events are unhooked whenever the wait
 * list empties, and a disconnect drops every pending handler without calling it.
 */
using System.Collections.Generic;
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.Controls;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using System.Threading;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.AutoX
{
    public class PriceResolverHandler
    {
        /// <summary>
        /// Records the subscribe time so the timeout sweep can measure how long the handler has
        /// waited.
        /// </summary>
        public PriceResolverHandler(Action<IContract> handler, IContract contract)
        {
            Handler = handler;
            Contract = contract;
            SubscribeTime = DateTime.Now;
        }
        public Action<IContract>  Handler     { get; }
        public IContract          Contract    { get; }
        public DateTime           SubscribeTime { get; }
    }

    public class PriceResolver
    {
        public static readonly PriceResolver Instance = new PriceResolver();
        /// <summary>
        /// Serves both as the timer period and as the age a handler must exceed before the sweep
        /// releases it.
        /// </summary>
        const int PriceResolverTimeOutSec = 3;
        private static readonly InvokeControl                             _invokeControl = new InvokeControl();
        /// <summary>
        /// One list per contract ID, so several callers waiting on one contract are all released by
        /// a single price change.
        /// </summary>
        private readonly Dictionary<int, List<PriceResolverHandler>>      _resolveWaitList = new Dictionary<int, List<PriceResolverHandler>>();
        private readonly object                                           _sync = new object();
        private Timer                                                     _timer;
        private ITalriTia Client => Global.Client;

        public void ResolvePrice(IContract contract, Action<IContract> handler)
        {
            // The handler runs synchronously on the caller's thread here, and nothing is
            // registered.
            if (contract.CurrentPrice != null)
            {
                handler(contract);
                return;
            }

            // Registration must happen on the thread that owns the invoke control, the same thread
            // the timeout sweep is marshalled to.
            if (_invokeControl.InvokeRequired)
                throw new Exception("non UI thread detected");

            List<PriceResolverHandler> list;
            if (!_resolveWaitList.TryGetValue(contract.ID.Value, out list))
            {
                list = new List<PriceResolverHandler>();
                _resolveWaitList.Add(contract.ID.Value, list);
            }
            list.Add(new PriceResolverHandler(handler, contract));

            // True only when this handler is the first pending one overall. For example, a second
            // handler for the same contract makes list.Count 2, so the events are not hooked
            // twice.
            if (_resolveWaitList.Count == 1 && list.Count == 1)
                SubscribeEvents();

            // Requested on every call, including for a contract that is already pending.
            Client.Subscriptions.Price.Subscribe(contract.ID);

            RechargeTimer();
        }

        /// <summary>
        /// Creates a timer only when none exists. Because the callback disposes it on its first
        /// tick, it acts as a one-shot timer that the sweep re-arms while handlers remain.
        /// </summary>
        private void RechargeTimer()
        { 
            lock (_sync)
            {
                if (_timer == null)
                {
                    _timer = new Timer(TimerCallback, null, TimeSpan.FromSeconds(PriceResolverTimeOutSec), TimeSpan.FromSeconds(PriceResolverTimeOutSec));
                } 
            }
        }

        private void TimerCallback(object state)
        {
            // The timer is torn down under the same lock RechargeTimer uses, so a later call can
            // create a fresh one.
            lock(_sync)
            {
                _timer.Dispose(); _timer = null;
            }

            _invokeControl.Invoke<Action>(( ) => 
            {
                // The timer is armed at the first registration. A handler added 1 s later is only
                // 2 s old at the 3 s tick, so it is kept and released at the next tick, at about 6
                // s.
                var time = DateTime.Now;
                // Expired handlers are collected first because PulseOne removes entries from the
                // dictionary and its lists, and changing them during the foreach would throw
                // InvalidOperationException.
                List<PriceResolverHandler> list = new List<PriceResolverHandler>();
                lock (_resolveWaitList)
                {
                    foreach (var handlers in _resolveWaitList.Values)
                        foreach (var handler in handlers)
                            if (time - handler.SubscribeTime > TimeSpan.FromSeconds(PriceResolverTimeOutSec))
                                list.Add(handler);

                    foreach (var handler in list)
                        PulseOne(handler);

                    // Re-arms only while handlers remain, so an empty wait list lets the timer
                    // lapse.
                    if (_resolveWaitList.Count > 0)
                            RechargeTimer();
                }
            });
        }

        private void SubscribeEvents()
        {
            Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
            Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
        }

        private void UnsubscribeEvents()
        {
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
        }

        /// <summary>
        /// Pending handlers are discarded without being called; the sweep then finds nothing and
        /// does not re-arm.
        /// </summary>
        private void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs __)
        {
            _resolveWaitList.Clear();
            UnsubscribeEvents();
        }

        private void TalriTia_OnPriceChanged(ITalriTia a, PriceChangedEventArgs e)
        {
            Pulse(e.Contract);
        }

        /// <summary>
        /// Price changes for contracts with no waiting handler are ignored. Otherwise the whole
        /// entry is removed before any callback runs, so a callback that calls ResolvePrice again
        /// starts a new entry.
        /// </summary>
        private void Pulse(IContract contract)
        {
            if (_resolveWaitList.TryGetValue(contract.ID.Value, out var list))
            {
                _resolveWaitList.Remove(contract.ID.Value);
                Client.UnsubscribePrice(contract);

                if (_resolveWaitList.Count == 0)
                    UnsubscribeEvents();

                foreach (var handler in list)
                    _invokeControl.BeginInvoke<Action<IContract>>((c) => handler.Handler(c), contract);
            }
        }

        /// <summary>
        /// Releases a single timed-out handler with its contract, whose CurrentPrice may still be
        /// null, so handlers must cope with a missing price. The contract entry is dropped once its
        /// list is empty.
        /// </summary>
        private void PulseOne(PriceResolverHandler handler)
        {
            if (_resolveWaitList.TryGetValue(handler.Contract.ID.Value, out var list))
            {
                list.Remove(handler);
                if(list.Count == 0)
                    _resolveWaitList.Remove(handler.Contract.ID.Value);

                Client.UnsubscribePrice(handler.Contract);

                if (_resolveWaitList.Count == 0)
                    UnsubscribeEvents();

                _invokeControl.BeginInvoke<Action<IContract>>((c) => handler.Handler(c), handler.Contract);
            }
        }
    }
}
