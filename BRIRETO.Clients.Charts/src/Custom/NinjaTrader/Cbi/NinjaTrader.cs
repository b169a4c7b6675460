using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	#region EventArgs Classes
	/// <summary>
	/// Event args class used for add, update, and remove of accounts the master account collection
	/// </summary>
	public class AccountEventArgs : NTEventArgs
	{
		private readonly Account _account;
		
		/// <summary>
		/// Standard add constructor used for add of an account into the master account collection
		/// </summary>
		/// <param name="connection">Connection used to communicate with account</param>
		/// <param name="errorCode">Error code</param>
		/// <param name="nativeError">Native error string</param>
		/// <param name="name">Account name</param>
		/// <param name="mode">The mode the account is in</param>
		public AccountEventArgs(Connection connection, ErrorCode errorCode, string nativeError, string name, Mode mode)
					: base(connection, errorCode, nativeError) 
		{ 
		}
		
		internal AccountEventArgs(Connection connection, ErrorCode errorCode, string nativeError, Account account)
					: base(connection, errorCode, nativeError) 
		{ 
			_account = account;
		}

		/// <summary>
		/// Event args class id
		/// </summary>
		public override ClassId ClassId { get { return Cbi.ClassId.AccountEventArgs; } }
		
		/// <summary>
		/// The account the event is associated with
		/// </summary>
		public Account Account	{ get { return _account; }	}
	}

	/// <summary>
	/// Event args for account update events fired when an account value changes.
	/// </summary>
	public class AccountUpdateEventArgs : NTEventArgs
	{
		/// <summary>
		/// Standard constructor for account update event.
		/// </summary>
		/// <param name="currentConnection"></param>
		/// <param name="errorCode"></param>
		/// <param name="nativeError"></param>
		/// <param name="account"></param>
		/// <param name="itemType"></param>
		/// <param name="currency"></param>
		/// <param name="newValue"></param>
		/// <param name="time"></param>
		public AccountUpdateEventArgs(Connection currentConnection, ErrorCode errorCode, string nativeError, Account account, AccountItem itemType, Currency currency, double newValue, DateTime time)
					: base(currentConnection, errorCode, nativeError)
		{
			Account = account;
			ItemType = itemType;
			Currency = currency;
			Value = newValue;
			Time = time;
		}
		
		/// <summary>
		/// Account that experienced the update
		/// </summary>
		public Account Account { get; }
		
		/// <summary>
		/// Account update type
		/// </summary>
		public AccountItem ItemType { get; }
		
		/// <summary>
		/// Event args class id
		/// </summary>
		public override ClassId ClassId { get { return Cbi.ClassId.AccountUpdateEventArgs; } }
		
		/// <summary>
		/// Account currency
		/// </summary>
		public Currency Currency { get; }

		/// <summary>
		/// New account item value
		/// </summary>
		public double Value { get; }
		
		/// <summary>
		/// Time of update
		/// </summary>
		public DateTime Time { get; }
	}
	
	/// <summary>
	/// A custom event argument for collections used to encapsulate contained values.
	/// </summary>		
	public class CollectionEventArgs : EventArgs
	{
		/// <summary>
		/// An empty dictionary event args object.
		/// </summary>
		public static readonly CollectionEventArgs Empty = new CollectionEventArgs(0, null);

		/// <summary>
		/// Custom constructor for collection event args.
		/// </summary>
		/// <param name="index">Range of index in list event occurred</param>
		/// <param name="value">Object value that was effected</param>
		public CollectionEventArgs(int index, object value)
		{
			Index = index;
			Value = value;
		}

		/// <summary>
		/// Range of index in list event occurred.
		/// </summary>
		public int Index { get; }
		
		/// <summary>
		/// Object value that was effected.
		/// </summary>
		public object Value { get; }
	}
	
	///<summary>
	///</summary>
	public class ConnectionStatusEventArgs : NTEventArgs
	{
		private ConnectionStatus _status;
		
		///<summary>
		///</summary>
		public ConnectionStatusEventArgs(Connection currentConnection, ErrorCode errorCode, string nativeError, ConnectionStatus connectionStatusId, ConnectionStatus priceConnectionStatus)
					: base(currentConnection, errorCode, nativeError)
		{
			Connection = currentConnection;
			OldPriceStatus = priceConnectionStatus;
			OldStatus = connectionStatusId;
		}
		
		///<summary>
		///</summary>
		public override ClassId ClassId { get { return Cbi.ClassId.ConnectionStatusEventArgs; } }

		///<summary>
		///</summary>
		public Connection Connection { get; }

		///<summary>
		///</summary>
		public ConnectionStatus OldStatus { get; }

		///<summary>
		///</summary>
		public ConnectionStatus OldPriceStatus { get; }
		
		///<summary>
		///</summary>
		public ConnectionStatus PriceStatus
		{
			get { return Connection.PriceStatus; }
		}

		///<summary>
		///</summary>
		public ConnectionStatus Status { get { return Connection.Status; } }
	}

	/// <summary>
	/// A custom event argument for dictionaries used to encapsulate key/value pairs.
	/// </summary>		
	public class DictionaryEventArgs : EventArgs
	{
		/// <summary>
		/// An empty dictionary event args object.
		/// </summary>
		public static readonly DictionaryEventArgs Empty = new DictionaryEventArgs(null, null);

		/// <summary>
		/// Custom constructor for dictionary event args.
		/// </summary>
		/// <param name="key">Key that was affected</param>
		/// <param name="value">Value associated with key</param>
		public DictionaryEventArgs(object key, object value)
		{
			Key = key;
			Value = value;
		}

		/// <summary>
		/// Key that was affected.
		/// </summary>
		public object Key { get; }
		
		/// <summary>
		/// Value associated with key.
		/// </summary>
		public object Value { get; }
	}
	
	/// <summary>
	/// Used for Execution Updates that have an Execution Object
	/// </summary>
	public class ExecutionUpdateEventArgs : NTEventArgs
	{
		///<summary>
		///</summary>
		public ExecutionUpdateEventArgs(
			Connection currentConnection, 
			ErrorCode errorCode, 
			string nativeError, 
			Operation operation,
			string executionId,
			Account account,
			Instrument instrument,
			Exchange exchange,
			DateTime time,
			MarketPosition marketPosition,
			string orderId,
			int quantity,
			double price,
			bool sod)
					: base(currentConnection, errorCode, nativeError)
		{
			Operation = operation;
			ExecutionId = executionId;
			Account = account;
			Instrument = instrument;
			Exchange = exchange;
			Time = time;
			MarketPosition = marketPosition;
			OrderId = orderId;
			Quantity = quantity;
			Price = price;
			Sod = sod;
		}

		///<summary>
		///</summary>
		public Account Account { get; }

		///<summary>
		///</summary>
		public override ClassId ClassId { get { return Cbi.ClassId.ExecutionUpdateEventArgs; } }

		///<summary>
		///</summary>
		public Exchange Exchange { get; }

		///<summary>
		///</summary>
		public Execution Execution { get { return null; } }
		
		///<summary>
		///</summary>
		public string ExecutionId { get; }
		
		///<summary>
		///</summary>
		public Instrument Instrument { get; }

		///<summary>
		///</summary>
		public MarketPosition MarketPosition { get; }
		
		///<summary>
		///</summary>
		public double Multiplier { get { return 0; } }
		
		///<summary>
		///</summary>
		public Operation Operation { get; }

		///<summary>
		///</summary>
		public string OrderId { get; }

		///<summary>
		///</summary>
		public double Price { get; }

		/// <summary>
		/// </summary>
		public int Quantity { get; }

		///<summary>
		///</summary>
		public double Rate { get { return 0; } }
		
		/// <summary>
		/// Start of day execution update
		/// </summary>
		public bool Sod { get; }

		/// <summary>
		/// The time the execution occured
		/// </summary>
		public DateTime Time { get; }
	}

	/// <summary>
	/// Used for Order Status Updates that have OrderStatusEventArgs
	/// </summary>
	public class OrderStatusEventArgs : NTEventArgs
	{
		///<summary>
		///</summary>
		public OrderStatusEventArgs(Order order, ErrorCode errorCode, string nativeError, string orderId, double limitPrice, double stopPrice, int quantity, double avgFillPrice, int filled, OrderState orderState, DateTime time)
					: base(order, errorCode, nativeError)
		{
			Order = order;
			OrderId = orderId;
			LimitPrice = limitPrice;
			StopPrice = stopPrice;
			Quantity = quantity;
			AvgFillPrice = avgFillPrice;
			Filled = filled;
			OrderState = orderState;
			Time = time;
		}

		///<summary>
		///</summary>
		public double AvgFillPrice { get; set; }
		
		///<summary>
		///</summary>
		public override ClassId ClassId { get { return Cbi.ClassId.OrderStatusEventArgs; } }

		///<summary>
		///</summary>
		public int Filled { get; set; }

		///<summary>
		///</summary>
		public string Id { get { return string.Empty; } }

		///<summary>
		///</summary>
		public double LimitPrice { get; set; }

		///<summary>
		///</summary>
		public Order Order { get; set; }

		///<summary>
		///</summary>
		public string OrderId { get; set; }

		///<summary>
		///</summary>
		public OrderState OrderState { get; set; }

		///<summary>
		///</summary>
		public int Quantity { get; set; }

		///<summary>
		///</summary>
		public double StopPrice { get; set; }

		///<summary>
		///</summary>
		public bool TerminatedState { get { return false; } }

		///<summary>
		///</summary>
		public DateTime Time { get; set; }

		///<summary>
		///</summary>
		public object this[string memberName]
		{
			get { return null; }
			set { }
		}
	}

	/// <summary>
	/// Event args used to notify a position update
	/// </summary>
	public class PositionUpdateEventArgs : NTEventArgs
	{
		///<summary>
		///</summary>
		public PositionUpdateEventArgs(Connection currentConnection, ErrorCode errorCode, string nativeError, Operation operation, Account account, Instrument instrument, MarketPosition marketPosition, int quantity, Currency currency, double avgPrice)
					: base(currentConnection, errorCode, nativeError)
		{
			Operation = operation;
			Account = account;
			Instrument = instrument;
			MarketPosition = marketPosition;
			Quantity = quantity;
			Currency = currency;
			AvgPrice = avgPrice;
		}

		///<summary>
		///</summary>
		public Account Account { get; set; }

		///<summary>
		///</summary>
		public double AvgPrice { get; set; }
		
		///<summary>
		///</summary>
		public override ClassId ClassId { get { return Cbi.ClassId.PositionUpdateEventArgs; } }

		///<summary>
		///</summary>
		public Currency Currency { get; set; }

		///<summary>
		///</summary>
		public MarketPosition MarketPosition { get; set; }

		///<summary>
		///</summary>
		public Operation Operation { get; set; }

		///<summary>
		///</summary>
		public Position Position { get { return null; } set { } }
		
		///<summary>
		///</summary>
		public int Quantity { get; set; }

		///<summary>
		///</summary>
		public Instrument Instrument { get; set; }
	}

	/// <summary>
	/// Fires an event at a specific interval
	/// </summary>
	public class TimerEventArgs : NTEventArgs
	{
		/// <summary>
		/// Internal timer event used to process events in single thread in time sequence
		/// </summary>
		public TimerEventArgs(Connection currentConnection, ErrorCode errorCode, string nativeError, DateTime time, bool sync)
					: base(currentConnection, errorCode, nativeError)
		{
			Connection = currentConnection;
			Time = time;
			Sync = sync;
		}
		
		/// <summary>
		/// ClassId
		/// </summary>
		public override ClassId ClassId { get { return Cbi.ClassId.TimerEventArgs; } }

		///<summary>
		///</summary>
		public Connection Connection { get; }
		
		/// <summary>
		/// If true, indicates supplemental events should be processed now (ie. send to strategy for historical execution processing)   
		/// </summary>
		public bool Sync { get; }

		///<summary>
		///</summary>
		public DateTime Time { get; }
	}
	#endregion

	/// <summary>
	/// Encapsulates an execution
	/// </summary>
	public class Execution : IExecution
	{
		/// <summary>
		/// The account
		/// </summary>
		public Account Account { get; set; }

		/// <summary>
		/// Bar index of the execution
		/// </summary>
		public int BarIndex { get; set; }

		/// <summary>
		/// The bars the order is associated with
		/// </summary>
		public int BarsInProgress { get; set; }

		/// <summary>
		/// Indicates if execution is an entry
		/// </summary>
		public bool Entry { get; set; }

		/// <summary>
		/// Exchange
		/// </summary>
		public Exchange Exchange { get; set; }

		/// <summary>
		/// Indicates if the execution is a exit
		/// </summary>
		public bool Exit { get; set; }

		/// <summary>
		/// Indicates if the execution is an initial entry
		/// </summary>
		public bool InitialEntry { get; private set; }
				
		/// <summary>
		/// Indicates if the execution is a close out
		/// </summary>
		public bool LastExit { get; private set; }

		/// <summary>
		/// The maximum intrabar price fo this order
		/// </summary>
		public double MaxPrice { get; set; }

		/// <summary>
		/// The minimum intrabar price for this order
		/// </summary>
		public double MinPrice { get; set; }

		/// <summary>
		/// The units per point
		/// </summary>
		public double Multiplier { get; set; }

		/// <summary>
		/// ID of an order this execution is attached to
		/// </summary>
		public string OrderId { get; set; }

		/// <summary>
		/// The market position (long/short)
		/// </summary>
		public int Position { get; set; }
		
		/// <summary>
		/// The provider
		/// </summary>
		public Provider Provider { get; set; }
		
		/// <summary>
		/// Price to currency conversation rate
		/// </summary>
		public double Rate { get; set; }
				
		/// <summary>
		/// StartOfDay execution
		/// </summary>
		public bool Sod { get; set; }

		/// <summary>
		/// The name of the strategy this order is being used
		/// </summary>
		public string StrategyName { get; set; }

		/// <summary>
		/// User object associated with the order
		/// </summary>
		public object UserLink { get; set; }
		
		/// <summary>
		/// Encapsulation of commission
		/// </summary>
		public double Commission { get; set; }

		/// <summary>
		/// ID of an execution
		/// </summary>
		public string ExecutionId { get; set; }

		/// <summary>
		/// The instrument order
		/// </summary>
		public Instrument Instrument { get; set; }
		
		/// <summary>
		/// The market position (ie. long or short) of an execution
		/// </summary>
		public MarketPosition MarketPosition { get; set; }

		/// <summary>
		/// Name of the execution
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The underlying order the execution is interested in
		/// </summary>
		public IOrder Order { get; set; }

		/// <summary>
		/// The price of the execution
		/// </summary>
		public double Price { get; set; }

		/// <summary>
		/// Number of certificates involved in execution
		/// </summary>
		public int Quantity { get; set; }

		/// <summary>
		/// Indicated the execution is the result of an order submitted by the system
		/// won't be set to false
		/// </summary>
		public bool RealTime { get; set; }

		/// <summary>
		/// Time of the execution in exchanges local time
		/// </summary>
		public DateTime Time { get; set; }
		
		/// <summary>
		/// Token uniquely identifying an execution
		/// </summary>
		public string Token { get; set; }
	}

	/// <summary>
	/// A collection of executions
	/// </summary>
	public class ExecutionCollection : NTCollectionBaseT<Execution>
	{
		///<summary>
		///</summary>
		public ExecutionCollection()
		{
			PositionsEnabled = false;
			IsTraceEnabled = false;
		}

		///<summary>
		///</summary>
		public bool IsTraceEnabled { get; set; }

		///<summary>
		///</summary>
		public bool PositionsEnabled { get; set; }
		
		/// <summary>
		/// Add execution
		/// </summary>
		/// <param name="value"></param>
		public void Add(Execution value)
		{
			this.List.Add(value);
		}

		/// <summary>
		/// Contains value
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool Contains(Execution value)
		{
			return this.List.Contains(value);
		}
		
		/// <summary>
		/// Copies an array
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(Execution[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		/// <summary>
		/// Find by exec ID
		/// </summary>
		/// <param name="execId"></param>
		/// <returns></returns>
		public Execution FindByExecId(string execId)
		{
			return FindBy(execution=> execId == execution.ExecutionId);
		}

		/// <summary>
		/// Find by token
		/// </summary>
		/// <param name="token"></param>
		/// <returns></returns>
		public Execution FindByToken(string token)
		{
			return FindBy(execution=> token == execution.Token);
		}

		/// <summary>
		/// Index of a value
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public int IndexOf(Execution value)
		{
			return this.List.IndexOf(value);
		}

		/// <summary>
		/// Insert method
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void Insert(int index, object value)
		{
			this.List.Insert(index, value);
		}
		
		/// <summary>
		/// Remove execution
		/// </summary>
		/// <param name="execution"></param>
		internal void Remove(Execution execution)
		{
			List.Remove(execution);
		}
	}

	/// <summary>
	/// Global variables
	/// </summary>
	public class Globals
	{
		/// <summary>
		/// Maximum date
		/// </summary>
		public static DateTime MaxDate;

		/// <summary>
		/// Minimum date
		/// </summary>
		public static DateTime MinDate;
	}

	/// <summary>
	/// Instrument class encapsulates an instrument
	/// </summary>
	public class Instrument : ICloneable
	{
		///<summary>
		///</summary>
		public string Id { get; private set; }
		
		/// <summary>
		/// Clone an instrument
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// Encapsulates commission by instrument type
	/// </summary>
	public class InstrumentTypeCommission : ICloneable
	{
		/// <summary>
		/// Obtains instrument type
		/// </summary>
		public InstrumentType InstrumentType { get; set; }

		/// <summary>
		/// Clone method
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// A implementation of project level settings as they pertain to the master instruments table.
	/// </summary>
	[TypeConverter]
	public class MasterInstrument : ICloneable
	{
		/// <summary>
		/// Average daily volume in shares
		/// </summary>
		public double AverageDailyVolume { get; set; }

		/// <summary>
		/// Beta, defines the movement of a stock against standard index
		/// </summary>
		public double Beta { get; set; }

		/// <summary>
		/// The one year calendar year high
		/// </summary>
		public double CalenderYearHigh { get; set; }

		/// <summary>
		/// The date of the one year calendar year high
		/// </summary>
		public DateTime CalenderYearHighDate { get; set; }

		/// <summary>
		/// The one year calendar year low
		/// </summary>
		public double CalenderYearLow { get; set; }

		/// <summary>
		/// The date of the one year calendar year low
		/// </summary>
		public DateTime CalenderYearLowDate { get; set; }
	
		/// <summary>
		/// Comission rate, specificed per master data type
		/// </summary>
		public InstrumentTypeCommission Commission { get; set; }
		
		/// <summary>
		/// The native currency
		/// </summary>
		public Currency Currency { get; set; }

		/// <summary>
		/// The current years estimated earnings per fiscal year (analyst guess as to
		/// what stocks earnings per share will be for this fiscal year)
		/// </summary>
		public double CurrentYearsEarningsPerShare { get; set; }

		/// <summary>
		/// Instrument description
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Dividend payout
		/// </summary>
		public DividendCollection Dividends { get; set; }
				
		/// <summary>
		/// The exchanges this instrument trades on
		/// </summary>
		public Exchange[] Exchanges { get; set; }

		/// <summary>
		/// Five year growth percentage
		/// </summary>
		public double FiveYearsGrowthPercentage { get; set; }

		/// <summary>
		/// The fifty two week high
		/// </summary>
		public double High52Weeks { get; set; }

		/// <summary>
		/// The dat of the fifty two week high
		/// </summary>
		public DateTime High52WeeksDate { get; set; }

		/// <summary>
		/// Historical volatility
		/// </summary>
		public double HistoricalVolatility { get; set; }

		/// <summary>
		/// Instrument ID
		/// </summary>
		public string Id { get; private set; }

		/// <summary>
		/// Instrument type
		/// </summary>
		public InstrumentType InstrumentType { get; set; }

		/// <summary>
		/// The fifty two week low
		/// </summary>
		public double Low52Weeks { get; set; }

		/// <summary>
		/// The date of the fifty two week low
		/// </summary>
		public DateTime Low52WeeksDate { get; set; }

		/// <summary>
		/// Instrument margin amount
		/// </summary>
		public double Margin { get; set; }

		/// <summary>
		/// Alternative instrument margin amount
		/// </summary>
		public double Margin2 { get; private set; }

		///<summary>
		///</summary>
		public MergePolicy MergePolicy { get; set; }

		/// <summary>
		/// Instrument name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Next years estimated earnings per share
		/// </summary>
		public double NextYearsEarningsPerShare { get; set; }

		/// <summary>
		/// The percent of stock held by institutions
		/// </summary>
		public double PercentHeldByInstitutions { get; set; }

		/// <summary>
		/// Price earnings ratio (This is stock price divide by earnings per share)
		/// </summary>
		public double PriceEarningsRatio { get; set; }

		/// <summary>
		/// Count of base value type (i.e. a point)
		/// </summary>
		public double PointValue { get; set; }

		/// <summary>
		/// Minimum trading unit
		/// </summary>
		public double PriceLevel { get; set; }

		/// <summary>
		/// RollOverCollection to handle contract expirations
		/// </summary>
		public RollOverCollection RollOverCollection { get; set; }

		///<summary>
		///</summary>
		public Session Session { get; private set; }

		///<summary>
		///</summary>
		public string SessionTemplate { get; set; }

		/// <summary>
		/// Number of shares outstanding
		/// </summary>
		public long SharesOutstanding { get; set; }

		///<summary>
		///</summary>
		public SplitCollection Splits { get; set; }
		
		///<summary>
		///</summary>
		public double TickSize { get; set; }
		
		///<summary>
		///</summary>
		public string Url { get; set; }

		///<summary>
		///</summary>
		public XmlDocument UserData { get; private set; }

		/// <summary>
		/// Clonse an instrument
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// This class is designed to provide common functionality for NinjaTrader collection classes.
	/// </summary>
	public class NTCollection : CollectionBase, ICloneable
	{
		///<summary>
		///</summary>
		public NTCollection()
		{
			FireEvents = false;
		}

		///<summary>
		///</summary>
		public bool FireEvents { get; set; }

		#region ICloneable
		/// <summary>
		/// Clone the item
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			NTCollection clone = (NTCollection) this.MemberwiseClone();
			foreach (FieldInfo field in typeof(CollectionBase).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (field.FieldType == typeof(ArrayList))
					field.SetValue(clone, new ArrayList(InnerList));
			return clone;
		}
		#endregion

		#region Events
		/// <summary>
		/// Event fired after collection is cleared
		/// </summary>
		public event CollectionEventHandler ClearComplete;

		/// <summary>
		/// Event fired after item is inserted into collection
		/// </summary>
		public event CollectionEventHandler InsertComplete;

		/// <summary>
		/// Event fired after item is removed from collection
		/// </summary>
		public event CollectionEventHandler RemoveComplete;
		#endregion

		#region CollectionBase overrides
		///<summary>
		///</summary>
		protected override void OnClearComplete()
		{
			if(FireEvents && ClearComplete != null)
				ClearComplete(this, CollectionEventArgs.Empty);
		}

		///<summary>
		///</summary>
		protected override void OnInsertComplete(int index, object item)
		{
			if(FireEvents && InsertComplete != null)
				InsertComplete(this, new CollectionEventArgs(index, item));
		}

		///<summary>
		///</summary>
		protected override void OnRemoveComplete(int index, object item)
		{
			if(FireEvents && RemoveComplete != null)
				RemoveComplete(this, new CollectionEventArgs(index, item));
		}
		#endregion

		#region Array.Sort Extensions
		/// <summary>
		/// Sorts the elements in entire collection using the specified class implementing the System.Collections.IComparer interface.
		/// </summary>
		/// <param name="comparer">The System.Collections.IComparer implementation to use when comparing elements.</param>
		/// <filterpriority>2</filterpriority>
		public void Sort(IComparer comparer)
		{
			InnerList.Sort(comparer);
		}
		#endregion
	}

	/// <summary>
	/// Implements a custom dictionary class foundation upon in NinjaTrader.
	/// </summary>
	public class NTDictionary : DictionaryBase, ICloneable
	{
		/// <summary>
		/// Clone the dictionary
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			NTDictionary clone = (NTDictionary) this.MemberwiseClone();
			foreach (FieldInfo field in typeof(DictionaryBase).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (field.FieldType == typeof(Hashtable))
					field.SetValue(clone, (Hashtable) InnerHashtable.Clone());
			return clone;
		}

		/// <summary>
		/// Event fired when dictionary is cleared.
		/// </summary>
		public event DictionaryEventHandler ClearComplete;

		/// <summary>
		/// Event fired when dictionary has something inserted into it.
		/// </summary>
		public event DictionaryEventHandler InsertComplete;

		/// <summary>
		/// Event fired when dictionary has something removed from it.
		/// </summary>
		public event DictionaryEventHandler RemoveComplete;

		protected override void OnClearComplete()
		{
			if (ClearComplete != null)
				ClearComplete(this, DictionaryEventArgs.Empty);
		}

		protected override void OnInsertComplete(object key, object value)
		{
			if (InsertComplete != null)
				InsertComplete(this, new DictionaryEventArgs(key, value));
		}

		protected override void OnRemoveComplete(object key, object value)
		{
			if (RemoveComplete != null)
				RemoveComplete(this, new DictionaryEventArgs(key, value));
		}
	}

	/// <summary>
	/// This class is designed to provide common functionality for NinjaTrader generic collection classes.
	/// </summary>
	public abstract class NTDictionaryT<TKey, TValue> : NTDictionary
	{
		/// <summary>
		/// Operator []
		/// </summary>
		public TValue this[TKey key]
		{
			get { return (TValue) Dictionary[key]; }
		}
		
		/// <summary>
		/// Values
		/// </summary>
		public ICollection Values { get { return Dictionary.Values; } }

		/// <summary>
		/// Add value
		/// </summary>
		/// <param name="value"></param>
		internal void Add(TValue value)
		{
			if (value == null)	throw new ArgumentNullException("value");
			Dictionary.Add(GetKeyFromValue(value), value);
		}

		/// <summary>
		/// Returns true of the object is contained in the dictionary
		/// </summary>
		/// <param name="key">The key to test</param>
		/// <returns>
		/// A bool true if the collection contains the specified key
		/// </returns>
		public bool Contains(TKey key)
		{
			if (key == null)	throw new ArgumentNullException("key");
			return Dictionary.Contains(key);
		}

		/// <summary>
		/// Remove value
		/// </summary>
		/// <param name="value"></param>
		internal void Remove(TValue value)
		{
			if (value == null)	throw new ArgumentNullException("value");
			Dictionary.Remove(GetKeyFromValue(value));
		}

		internal abstract object GetKeyFromValue(TValue value);
	}
}
