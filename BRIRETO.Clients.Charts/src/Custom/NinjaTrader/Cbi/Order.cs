/*
 * Plain data holder for one order: its account, instrument, action, type, prices, quantities,
 * state and identifiers, all as auto-properties with no logic. Connection, History, Info, Long,
 * Short and TerminatedState have private setters, so code outside this class can only read them.
 */
using System;
using System.Collections;
using System.Xml;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	public class Order
	{
		public Account Account { get; set; }

		public object AdapterLink { get; set; }

		public double AvgFillPrice { get; set; }

		public Connection Connection { get; private set; }

		public int Filled { get; set; }

		public string FromEntrySignal { get; set; }

		public DateTime Gtd { get; set; }

		/// <summary>
		/// Non-generic list; OrderCollection.FindByOrderId with scanHistory casts each entry to
		/// Order, so any other entry type makes that search throw.
		/// </summary>
		public IList History { get; private set; }

		public string Info { get; private set; }

		public Instrument Instrument { get; set; }

		public double LimitPrice { get; set; }

		public bool LiveUntilCancelled { get; set; }

		public bool Long { get; private set; }

		public string Name { get; set; }

		public string Oco { get; set; }

		public OrderAction OrderAction { get; set; }

		public string OrderId { get; set; }

		public OrderState OrderState { get; set; }

		public OrderType OrderType { get; set; }

		public bool OverFill { get; set; }

		public Provider Provider { get; set; }

		public int Quantity { get; set; }

		public bool Short { get; private set; }

		public double StopPrice { get; set; }

		public bool StopTriggered { get; set; }

		public bool SubmitIfTouched { get; set; }

		public bool TerminatedState { get; private set; }

		public DateTime Time { get; set; }

		public TimeInForce TimeInForce { get; set; }

		public string Token { get; set; }

		public XmlDocument UserData { get; set; }

		public object UserLink { get; set; }
	}
}
