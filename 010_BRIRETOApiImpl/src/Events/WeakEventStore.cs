using System;
using System.Windows;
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
            add { WeakEventManager<AvgPositionChangedEventWrapper, PositionChangedEventArgs>.AddHandler(_avgPositionChangedEvent, "AvgPositionChanged", value); }
            remove { WeakEventManager<AvgPositionChangedEventWrapper, PositionChangedEventArgs>.RemoveHandler(_avgPositionChangedEvent, "AvgPositionChanged", value); }
        }

        public event EventHandler<AccountSummaryChangedEventArgs> AccountSummaryChanged
        {
            add { WeakEventManager<AccountSummaryChangedEventWrapper, AccountSummaryChangedEventArgs>.AddHandler(_accountSummaryChangedEvent, "AccountSummaryChanged", value); }
            remove { WeakEventManager<AccountSummaryChangedEventWrapper, AccountSummaryChangedEventArgs>.RemoveHandler(_accountSummaryChangedEvent, "AccountSummaryChanged", value); }
        } 
        
        public event EventHandler<OrderFilledEventArgs> OrderFilled
        {
            add { WeakEventManager<OrderFilledEventWrapper, OrderFilledEventArgs>.AddHandler(_orderFilledEvent, "OrderFilled", value); }
            remove { WeakEventManager<OrderFilledEventWrapper, OrderFilledEventArgs>.RemoveHandler(_orderFilledEvent, "OrderFilled", value); }
        }

        private class AvgPositionChangedEventWrapper
        {
            public event EventHandler<PositionChangedEventArgs> AvgPositionChanged;

            public AvgPositionChangedEventWrapper(IAvgPositionChangedEvent avgPositionChangedEvent)
            {
                avgPositionChangedEvent.AvgPositionChanged += OnAvgPositionChanged;
            }

            private void OnAvgPositionChanged(ITalriTia client, PositionChangedEventArgs e)
            {
                AvgPositionChanged?.Invoke(this, e);
            }
        }

        private class AccountSummaryChangedEventWrapper
        {
            public event EventHandler<AccountSummaryChangedEventArgs> AccountSummaryChanged;

            public AccountSummaryChangedEventWrapper(IAccountSummaryChangedEvent accountSummaryChangedEvent)
            {
                accountSummaryChangedEvent.AccountSummaryChanged += OnAccountSummaryChanged;
            }

            private void OnAccountSummaryChanged(ITalriTia client, AccountSummaryChangedEventArgs e)
            {
                AccountSummaryChanged?.Invoke(this, e);
            }
        }

        private class OrderFilledEventWrapper
        {
            public event EventHandler<OrderFilledEventArgs> OrderFilled;

            public OrderFilledEventWrapper(IOrderFilledEvent orderFilledEvent)
            {
                orderFilledEvent.OrderFilled += OnOrderFilled;
            }

            private void OnOrderFilled(ITalriTia client, OrderFilledEventArgs e)
            {
                OrderFilled?.Invoke(this, e);
            }
        }
    }
}
