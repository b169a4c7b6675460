/*
 * Passes trading-client events on to mail notifications that asked for them, holding each one back
 * by a per-subscription delay. One static ImmediateNotificationSubscriber hooks the
 * order-confirmed, order-filled, account-summary and balance events on Global.Client, maps each to
 * a NotificationType, and hands it to every registered ImmediateNotificationSubscription. A
 * subscription ignores types it did not request. On the first matching event it starts a Windows
 * Forms timer set to its timeout in minutes, and later events are absorbed while that timer runs.
 * When the timer ticks it stops, clears the flag and calls the send callback with the
 * MailNotification kept in the timer's Tag.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification
{
    public class ImmediateNotificationSubscriber
    {
        /// <summary>
        /// Plain list: subscribing the same object twice adds it twice, and Remove drops only the
        /// first occurrence.
        /// </summary>
        private readonly List<ImmediateNotificationSubscription> _subscriptions = new List<ImmediateNotificationSubscription>();

        public ImmediateNotificationSubscriber()
        {
            // The instance created by the static field in ImmediateNotificationSubscription runs
            // this once for the whole application, so client events are hooked a single time
            // however many subscriptions exist.
            Global.Client.Orders.OrderConfirmed += TalriTia_OnOrderConfirmed;
            Global.Client.Orders.OrderFilled += TalriTia_OnOrderFilled;
            Global.Client.Accounts.AccountSummaryChanged += TalriTia_OnAccountSummaryChanged;
            Global.Client.Accounts.BalanceChanged += TalriTia_OnBalanceChanged;
        }

        /// <summary>
        /// Account-summary and balance changes both map to the PnL type.
        /// </summary>
        private void TalriTia_OnAccountSummaryChanged(Api.ITalriTia _, Api.Accounts.AccountSummaryChangedEventArgs __)
        {
            OnBalanceChanged();
        }

        private void TalriTia_OnBalanceChanged(Api.ITalriTia _, Api.Accounts.BalanceChangedEventArgs __)
        {
            OnBalanceChanged();
        }

        private void OnBalanceChanged()
        {
            FireForType(NotificationType.PnL);
        }

        private void TalriTia_OnOrderFilled(Api.ITalriTia _, OrderFilledEventArgs __)
        {
            FireForType(NotificationType.FilledOrders);
        }

        private void TalriTia_OnOrderConfirmed(Api.ITalriTia _, OrderConfirmedEventArgs __)
        {
            FireForType(NotificationType.WorkingOrders);
        }

        /// <summary>
        /// Walks subscriptions in the order they were added; each one filters by its own requested
        /// types.
        /// </summary>
        private void FireForType(NotificationType notificationType)
        {
            foreach (var sub in _subscriptions)
            {
                sub.FireForType(notificationType);
            }
        }

        public void Subscribe(ImmediateNotificationSubscription subscription)
        {
            _subscriptions.Add(subscription);
        }

        public void Unsubscribe(ImmediateNotificationSubscription subscription)
        {
            _subscriptions.Remove  (subscription);
        }
    }


    public class ImmediateNotificationSubscription
    {
        private readonly EventHandler _draftSender;
        private readonly List<NotificationType> _notificationTypes;
        private bool _timeoutActivated;
        private readonly int _timeOut = int.MinValue;
        private readonly Timer _timer = new Timer();

        // Synchronize over whole application. For different subscribers it checks only enum values.
        static readonly ImmediateNotificationSubscriber ImmediateSubscriber = new ImmediateNotificationSubscriber();
        
        /// <summary>
        /// The subscriber goes into the timer's Tag so that TimerTick can pass it as the sender of
        /// the send callback.
        /// </summary>
        public ImmediateNotificationSubscription(MailNotification subscriber, List<NotificationType> notificationTypes, int timeOut, EventHandler draftSender)
        {
            _notificationTypes = notificationTypes;
            _timeOut = timeOut;
            _draftSender = draftSender;
            _timer.Tick += TimerTick;
            _timer.Tag = subscriber;
        }

        public void Subscribe()
        {
            ImmediateSubscriber.Subscribe(this);
        }

        /// <summary>
        /// Stopping the timer drops any mail still waiting. Resetting the flag lets a later
        /// Subscribe start a fresh delay.
        /// </summary>
        public void Unsubscribe()
        {
            ImmediateSubscriber.Unsubscribe(this);
            _timer.Stop();
            _timeoutActivated = false;
        }

        public void FireForType(NotificationType notifType)
        {
            if (!_notificationTypes.Contains(notifType))
            {
                return;
            }

            // A delay is already running, so this event will be covered by the mail sent when it
            // ends.
            if ( _timeoutActivated)
            {
                return;
            }

            _timeoutActivated = true;
            // Minutes to milliseconds, e.g. 5 gives 5*1000*60 = 300000 ms. Timer.Interval rejects
            // values below 1, so the timeout must be a positive number of minutes.
            _timer.Interval = _timeOut*1000*60; //in minutes
            _timer.Start();
        }

        /// <summary>
        /// Stops the timer first so it fires once per delay, and clears the flag so the next
        /// matching event starts a new one.
        /// </summary>
        private void TimerTick(object sender, System.EventArgs e)
        {
            _timer.Stop();
            _timeoutActivated = false;
            _draftSender(_timer.Tag, null);
        }

    }
}
