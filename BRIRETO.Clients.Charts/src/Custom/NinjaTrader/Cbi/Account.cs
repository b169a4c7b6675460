using System;
using System.Xml;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// Account
	/// </summary>
	public class Account
	{
		/// <summary>
		/// Connection
		/// </summary>
		public Connection Connection { get; set; }

		/// <summary>
		/// ExecutionCollection
		/// </summary>
		public ExecutionCollection Executions { get; private set; }

		/// <summary>
		/// Id
		/// </summary>
		public string Id { get; private set; }

		/// <summary>
		/// LastUpdate
		/// </summary>
		public DateTime LastUpdate { get; private set; }

		/// <summary>
		/// Mode
		/// </summary>
		public Mode Mode { get; set; }

		/// <summary>
		/// Name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// NTOrderCollection
		/// </summary>
		public OrderCollection Orders { get; private set; }

		/// <summary>
		/// PositionCollection
		/// </summary>
		public PositionCollection Positions { get; private set; }

		/// <summary>
		/// StrategyCollection
		/// </summary>
		public StrategyCollection Strategies { get; private set; }

		/// <summary>
		/// UserData
		/// </summary>
		public XmlDocument UserData { get; set; }

		/// <summary>
		/// UserLink
		/// </summary>
		public object UserLink { get; set; }

		/// <summary>
		/// AccountUpdateEventHandler
		/// </summary>
		public event AccountUpdateEventHandler AccountUpdate;

		/// <summary>
		/// BeforeReset
		/// </summary>
		public event EventHandler BeforeReset;

		/// <summary>
		/// ExecutionEventHandler
		/// </summary>
		public event ExecutionUpdateEventHandler Execution;

		/// <summary>
		/// OrderStatusEventHandler
		/// </summary>
		public event OrderStatusEventHandler OrderStatus;

		/// <summary>
		/// PositionUpdateEventHandler
		/// </summary>
		public event PositionUpdateEventHandler PositionUpdate;

		/// <summary>
		/// Reset
		/// </summary>
		public event EventHandler Reset;
	}
}
