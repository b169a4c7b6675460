/*
 * Holds the history rows of one selected order and rebuilds them from scratch whenever the client
 * reports a change to orders or commands. Setting Order, calling Reload or any order event runs
 * Load, which clears the list and adds one OrderDetail per command, fill and state. A disconnect
 * clears the rows but keeps the order, so the next event or Reload fills them again.
 */
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Views.Orders
{
    public class OrderDetailList : ExtList<OrderDetail>
    {
        IOrder _order;

        public OrderDetailList()   : base        (FilteredExtList<OrderDetail>.NoFilter) 
		{
            // Events are hooked only if Global.Client exists when the list is built; a client set
            // later is never subscribed.
            if (Client != null)
			{
                Client.Orders.OrderConfirmed += TalriTia_OnOrderConfirmed;
                Client.Orders.OrderFilled += TalriTia_OnOrderFilled;
                Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
                Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
                Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
            }
        }
        ITalriTia Client { get { return Global.Client; } }

		public override void Dispose()
		{
            // Unsubscribes from the same five events the constructor added, before the base
            // disposal.
            if (Client != null)
			{
                Client.Orders.OrderConfirmed -= TalriTia_OnOrderConfirmed;
                Client.Orders.OrderFilled -= TalriTia_OnOrderFilled;
                Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
                Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
                Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
            }

			base.Dispose();
		}

        void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs _)
        {
            Clear();
        }

        /// <summary>
        /// The order handlers ignore their event arguments and rebuild the order that is currently
        /// shown.
        /// </summary>
        void TalriTia_OnOrderStateChanged(ITalriTia a, OrderStateChangedEventArgs _)
        {
            CheckOrder(Order);
        }

        void TalriTia_OnCommandUpdated(ITalriTia a, BRIRETO.Api.Orders.Commands.CommandUpdatedEventArgs _)
        {
            CheckOrder(Order);
        }

        void TalriTia_OnOrderFilled(ITalriTia a, OrderFilledEventArgs _)
        {
            CheckOrder(Order);
        }

        void TalriTia_OnOrderConfirmed(ITalriTia a, OrderConfirmedEventArgs _)
        {
            CheckOrder(Order);
        }

		void CheckOrder(IOrder order)
		{
            // Equals is true when both values are null, so a null order still reaches Load, which
            // clears the list.
            if (Equals(order, _order))
                Load(_order);
        }

		public IOrder Order
		{
			get { return _order; }
			set { Load(value); }
		}

		public override void Reload()
		{
			Load(_order);
		}

        /// <summary>
        /// Rows are added in three passes, first commands, then fills, then states, and Sort is
        /// called once at the end, even when the order is null and the list is empty.
        /// </summary>
        public void Load(IOrder order)
        {
            _order = order;

            Clear();

            if (_order != null)
            {
                foreach (var cmd in _order.Commands)
                    Add(new OrderDetail(_order, cmd));

                foreach (var fill in _order.Fills)
                    Add(new OrderDetail(_order, fill));

                foreach (var orderState in _order.States)
                    Add(new OrderDetail(_order, orderState));
            }

            Sort();
        }
    }
}
