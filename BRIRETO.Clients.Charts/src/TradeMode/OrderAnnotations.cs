/*
 * Turns the client's orders, order commands and fills for the chart's symbol into chart
 * annotations and keeps them current. Get rebuilds the whole set for a time range: it walks every
 * order, applies the state, account and display filters, and yields one annotation per order,
 * command or fill. When grouping is on, it instead collects them into long and short buckets per
 * bar, keyed by aligned time, and yields the buckets at the end. After Activate subscribes to
 * client events, live state changes, command updates and fills become Add, Remove or
 * AnnotationChanged events that name an annotation by tag and value. Get stores the timeframe and
 * alignment that the later live events reuse when they place items into bars.
 */
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace BRIRETO.Clients.Charts.TradeMode;

public class OrderAnnotations : IAutoAnnotationProvider, IDisposable
{
	/// <summary>
	/// The four tag names identify annotations in Add, Remove and AnnotationChanged events; the
	/// handlers below pass the same strings as literals, so the constants and literals must stay
	/// equal.
	/// </summary>
	internal const string OrderIDTag = "Order ID";

	internal const string CmdIDTag = "Ticket#";

	internal const string FillIDTag = "Fill ID";

	internal const string DateTimeTag = "Agg. Date/Time";

	/// <summary>
	/// Guards Hook and Unhook so repeated Activate or Deactivate calls subscribe or unsubscribe the
	/// handlers only once.
	/// </summary>
	private bool _hooked;

	/// <summary>
	/// Timeframe in minutes from the last Get; zero, set initially and when Aggregated changes,
	/// makes AlignTime also snap the time to a bar found in History.
	/// </summary>
	private double _lastTimeframeMinutes;

	/// <summary>
	/// Alignment offset from the last Get, added to the base date of the bar grid in AlignTime.
	/// </summary>
	private TimeSpan _timeAlignment;

	private bool _AutoSize;

	private bool _ShowCancelled;

	private bool _ShowRejected;

	private bool _ShowWorking;

	private bool _ShowModifies;

	private bool _ShowFills;

	private bool _OnlySelectedAccount;

	private bool _fullDescription;

	private bool _type;

	private bool _price;

	private bool _showTicket;

	private bool _showOrderID;

	private bool _aggregated;

	/// <summary>
	/// Per aligned bar time, a long and a short aggregated fill annotation; Get and the Aggregated
	/// setter clear it, and the sorted keys make Get emit buckets in time order.
	/// </summary>
	private readonly SortedList<DateTime, AggregatedFillAnnotationPair> _aggregatedFills = new SortedList<DateTime, AggregatedFillAnnotationPair>();

	/// <summary>
	/// Per aligned bar time, a long and a short aggregated order annotation used when
	/// AnchorToHighLow is on; only Get clears it.
	/// </summary>
	private readonly SortedList<DateTime, AggregatedOrderAnnotationPair> _aggregatedOrders = new SortedList<DateTime, AggregatedOrderAnnotationPair>();

	private StoredFont _Font = new StoredFont(FontFamily.GenericSansSerif.Name, 4f);

	private bool _AnchorToHighLow = true;

	private StoredColor _NormalForeColor = Color.Black;

	private StoredColor _CancelForeColor = Color.DarkRed;

	private StoredColor _ModifyForeColor = Color.DarkBlue;

	private StoredColor _BuyColor = Color.Green;

	private StoredColor _SellColor = Color.Red;

	private StoredColor _FillsForeColor = Color.Gray;

	private int _Angle = 90;

	private bool _Visible = true;

	private bool _ShowCompleted = true;

	private DisplayFillsMode _DisplayFillsMode = DisplayFillsMode.CompletedOrders;

	private bool _quantity = true;

	private bool _fillsAsTriangle = true;

	/// <summary>
	/// Initial Visible value copied by the constructor into each new instance.
	/// </summary>
	public static bool DefaultVisible = true;

	/// <summary>
	/// Orders that already have an annotation, used as a set with key equal to value; it stops an
	/// order from being added twice and lets a removal raise an event only for an order that was
	/// shown.
	/// </summary>
	private readonly SortedList<IOrder, IOrder> _visibleOrders = new SortedList<IOrder, IOrder>();

	public event EventHandler Changed;

	public event AddAnnotationEvent Add;

	public event AnnotationEvent Remove;

	public event AnnotationEvent AnnotationChanged;

	private ITalriTia Client => Global.Client;

	/// <summary>
	/// Empty while no History is set, so symbol checks then match only contracts whose symbol is
	/// empty.
	/// </summary>
	[Browsable(false)]
	public string Symbol
	{
		get
		{
			if (History == null)
			{
				return string.Empty;
			}

			return History.Symbol;
		}
	}

	[Description("Font of orders")]
	[DisplayName("Font")]
	[Category("Appearance")]
	[XmlSerializable]
	public StoredFont Font
	{
		get
		{
			return _Font;
		}
		set
		{
			if (_Font != value)
			{
				_Font = value;
				RaiseChanged();
			}
		}
	}

	[Description("Indicates whether arrows of orders has automatically calculated size")]
	[DisplayName("Arrow AutoSize")]
	[Category("Appearance")]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[XmlSerializable]
	[DefaultValue(false)]
	public bool AutoSize
	{
		get
		{
			return _AutoSize;
		}
		set
		{
			if (_AutoSize != value)
			{
				_AutoSize = value;
				RaiseChanged();
			}
		}
	}

	[Description("Indicates whether order arrows are anchored to High/Low prices of corresponding bars")]
	[DisplayName("Place to High/Low")]
	[Category("Appearance")]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[XmlSerializable]
	[DefaultValue(true)]
	public bool AnchorToHighLow
	{
		get
		{
			return _AnchorToHighLow;
		}
		set
		{
			if (_AnchorToHighLow != value)
			{
				_AnchorToHighLow = value;
				RaiseChanged();
			}
		}
	}

	[Description("Text color of ordinary orders")]
	[DisplayName("Normal Order")]
	[Category("Color of Text")]
	[XmlSerializable]
	[DefaultValue(typeof(StoredColor), "Black")]
	public StoredColor NormalForeColor
	{
		get
		{
			return _NormalForeColor;
		}
		set
		{
			if (_NormalForeColor != value)
			{
				_NormalForeColor = value;
				RaiseChanged();
			}
		}
	}

	[Description("Text color of cancel commands")]
	[DisplayName("Cancel Command")]
	[Category("Color of Text")]
	[XmlSerializable]
	[DefaultValue(typeof(StoredColor), "DarkRed")]
	public StoredColor CancelForeColor
	{
		get
		{
			return _CancelForeColor;
		}
		set
		{
			if (_CancelForeColor != value)
			{
				_CancelForeColor = value;
				RaiseChanged();
			}
		}
	}

	[Description("Text color of modify commands")]
	[DisplayName("Modify Command")]
	[Category("Color of Text")]
	[XmlSerializable]
	[DefaultValue(typeof(StoredColor), "DarkBlue")]
	public StoredColor ModifyForeColor
	{
		get
		{
			return _ModifyForeColor;
		}
		set
		{
			if (_ModifyForeColor != value)
			{
				_ModifyForeColor = value;
				RaiseChanged();
			}
		}
	}

	[Description("Background color of buy orders")]
	[DisplayName("Back of Buy Order")]
	[Category("Color of Text")]
	[XmlSerializable]
	[DefaultValue(typeof(StoredColor), "Green")]
	public StoredColor BuyColor
	{
		get
		{
			return _BuyColor;
		}
		set
		{
			if (_BuyColor != value)
			{
				_BuyColor = value;
				RaiseChanged();
			}
		}
	}

	[Description("Background color of sell orders")]
	[DisplayName("Back of Sell Order")]
	[Category("Color of Text")]
	[XmlSerializable]
	[DefaultValue(typeof(StoredColor), "Red")]
	public StoredColor SellColor
	{
		get
		{
			return _SellColor;
		}
		set
		{
			if (_SellColor != value)
			{
				_SellColor = value;
				RaiseChanged();
			}
		}
	}

	[Description("Text color of fills")]
	[DisplayName("Color of Fills")]
	[Category("Color of Text")]
	[XmlSerializable]
	[DefaultValue(typeof(StoredColor), "Gray")]
	public StoredColor FillsForeColor
	{
		get
		{
			return _FillsForeColor;
		}
		set
		{
			if (_FillsForeColor != value)
			{
				_FillsForeColor = value;
				RaiseChanged();
			}
		}
	}

	[Description("Turns arrows around")]
	[DisplayName("Angle of arrows")]
	[Category("Appearance")]
	[XmlSerializable]
	[DefaultValue(90)]
	public int Angle
	{
		get
		{
			return _Angle;
		}
		set
		{
			if (_Angle != value)
			{
				_Angle = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows/hides order annotations")]
	[Category("Filter")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	public bool Visible
	{
		get
		{
			return _Visible;
		}
		set
		{
			if (_Visible != value)
			{
				_Visible = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows/hides cancelled orders")]
	[DisplayName("Cancelled Orders")]
	[Category("Filter")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool Cancelled
	{
		get
		{
			return _ShowCancelled;
		}
		set
		{
			if (_ShowCancelled != value)
			{
				_ShowCancelled = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows/hides rejected orders")]
	[DisplayName("Rejected Orders")]
	[Category("Filter")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool Rejected
	{
		get
		{
			return _ShowRejected;
		}
		set
		{
			if (_ShowRejected != value)
			{
				_ShowRejected = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows/hides filled orders")]
	[DisplayName("Filled Orders")]
	[Category("Filter")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(true)]
	[Browsable(false)]
	public bool Completed
	{
		get
		{
			return _ShowCompleted;
		}
		set
		{
			if (_ShowCompleted != value)
			{
				_ShowCompleted = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows/hides working orders")]
	[DisplayName("Working Orders")]
	[Category("Filter")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool Working
	{
		get
		{
			return _ShowWorking;
		}
		set
		{
			if (_ShowWorking != value)
			{
				_ShowWorking = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows/hides modify commands")]
	[DisplayName("Modify Commands")]
	[Category("Filter")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool Modifies
	{
		get
		{
			return _ShowModifies;
		}
		set
		{
			if (_ShowModifies != value)
			{
				_ShowModifies = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows/hides fills")]
	[DisplayName("Fills")]
	[Category("Filter")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	[Browsable(false)]
	public bool Fills
	{
		get
		{
			return _ShowFills;
		}
		set
		{
			if (_ShowFills != value)
			{
				_ShowFills = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows/hides completed orders and fills")]
	[DisplayName("Orders/Fills")]
	[Category("Filter")]
	[XmlSerializable]
	[TypeConverter(typeof(LocalizedEnumConverter))]
	[DefaultValue(DisplayFillsMode.CompletedOrders)]
	public DisplayFillsMode DisplayFillsMode
	{
		get
		{
			return _DisplayFillsMode;
		}
		set
		{
			if (_DisplayFillsMode != value)
			{
				_DisplayFillsMode = value;
				RaiseChanged();
			}
		}
	}

	/// <summary>
	/// Bit tests on the flags enum; a mode that holds both the Fills and CompletedOrders bits makes
	/// both properties true.
	/// </summary>
	internal bool ShowFills => (DisplayFillsMode & DisplayFillsMode.Fills) == DisplayFillsMode.Fills;

	internal bool ShowOrders => (DisplayFillsMode & DisplayFillsMode.CompletedOrders) == DisplayFillsMode.CompletedOrders;

	[Description("Shows orders/fills of selected account only")]
	[DisplayName("Only Selected Account")]
	[Category("Filter")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool OnlySelectedAccount
	{
		get
		{
			return _OnlySelectedAccount;
		}
		set
		{
			if (_OnlySelectedAccount != value)
			{
				_OnlySelectedAccount = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows a description of order in annotation")]
	[DisplayName("Full Format")]
	[Category("Format")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool Full
	{
		get
		{
			return _fullDescription;
		}
		set
		{
			if (_fullDescription != value)
			{
				_fullDescription = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows a quantity in annotation")]
	[Category("Format")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(true)]
	public bool Quantity
	{
		get
		{
			return _quantity;
		}
		set
		{
			if (_quantity != value)
			{
				_quantity = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows an order type in annotation")]
	[Category("Format")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool Type
	{
		get
		{
			return _type;
		}
		set
		{
			if (_type != value)
			{
				_type = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows an order price in annotation")]
	[Category("Format")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool Price
	{
		get
		{
			return _price;
		}
		set
		{
			if (_price != value)
			{
				_price = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows a ticket number in annotation")]
	[DisplayName("Ticket #")]
	[Category("Format")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool Ticket
	{
		get
		{
			return _showTicket;
		}
		set
		{
			if (_showTicket != value)
			{
				_showTicket = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows an order ID in command annotations")]
	[DisplayName("Order ID")]
	[Category("Format")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool OrderID
	{
		get
		{
			return _showOrderID;
		}
		set
		{
			if (_showOrderID != value)
			{
				_showOrderID = value;
				RaiseChanged();
			}
		}
	}

	[Description("Shows a summary fill among all fills with identical side that relate to the same bar")]
	[DisplayName("Aggregated Fills")]
	[Category("Format")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(false)]
	public bool Aggregated
	{
		get
		{
			return _aggregated;
		}
		set
		{
			if (_aggregated != value)
			{
				_aggregated = value;
				// Fill buckets built under the old setting are dropped, and resetting the
				// timeframe to zero sends AlignTime through the History lookup until the next Get
				// stores a timeframe again.
				_aggregatedFills.Clear();
				_timeAlignment = default(TimeSpan);
				_lastTimeframeMinutes = 0.0;
				RaiseChanged();
			}
		}
	}

	[Description("Shows fill annotations as triangles against arrows")]
	[DisplayName("Fills as Triangle")]
	[Category("Format")]
	[XmlSerializable]
	[TypeConverter(typeof(BoolOnOffConverter))]
	[DefaultValue(true)]
	public bool FillsAsTriangle
	{
		get
		{
			return _fillsAsTriangle;
		}
		set
		{
			if (_fillsAsTriangle != value)
			{
				_fillsAsTriangle = value;
				RaiseChanged();
			}
		}
	}

	public OrderAnnotations()
	{
		_Visible = DefaultVisible;
	}

	public void Dispose()
	{
		Deactivate();
	}

	/// <summary>
	/// Subscribes to login completion, command updates, order state changes, fills and selection
	/// changes of the multi-asset account or block.
	/// </summary>
	private void Hook()
	{
		if (!_hooked)
		{
			Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
			Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
			Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
			Client.Orders.OrderFilled += TalriTia_OnOrderFilled;
			Hub.Accounts.SelectedMultiAssetAob.PropertyChanged += SelectedAccountPropertyChanged;
			_hooked = true;
		}
	}

	private void Unhook()
	{
		if (_hooked)
		{
			Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
			Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
			Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
			Client.Orders.OrderFilled -= TalriTia_OnOrderFilled;
			Hub.Accounts.SelectedMultiAssetAob.PropertyChanged -= SelectedAccountPropertyChanged;
			_hooked = false;
		}
	}

	/// <summary>
	/// A different selected account can change which orders pass the OnlySelectedAccount filter, so
	/// a full Changed is raised.
	/// </summary>
	private void SelectedAccountPropertyChanged(IMultiAssetAccountOrBlock value)
	{
		RaiseChanged();
	}

	/// <summary>
	/// Triangle fills carry no text; Full or Price shows the fill's own string, and otherwise only
	/// the fill quantity is shown.
	/// </summary>
	public string FormatText(IFill fill)
	{
		if (FillsAsTriangle)
		{
			return string.Empty;
		}

		if (Full || Price)
		{
			return fill.ToString();
		}

		return fill.Quantity.ToString();
	}

	/// <summary>
	/// The price is added when Full is on, or when Price is on and the price is positive. With
	/// Price on, qty 3 and price 101.25 give "3@" plus the price in the contract's format; with
	/// price 0 the result is just "3".
	/// </summary>
	public string FormatText(IOrder order, int qty, double price)
	{
		if (Full || (Price && price > 0.0))
		{
			return $"{qty}@{Global.GlobalConfig.AvgCustomPriceFormat.PriceToString(order.Contract, price)}";
		}

		return qty.ToString();
	}

	/// <summary>
	/// Builds text from space-terminated parts. A command whose version ID equals the order's
	/// ticket number is treated as the order's own command and shows the order ID as ticket plus
	/// the order; any other command can show "Ord: " with the order ID, its own ID as ticket, and
	/// the command itself. With only Ticket and Quantity on, another command of quantity 5 gives
	/// "#" plus the command ID, a space, and "5".
	/// </summary>
	public string FormatText(IOrder order, ICommand command)
	{
		string text = string.Empty;
		if (command.Version?.ID == order.TicketNumber)
		{
			if (Ticket)
			{
				text = text + "#" + order.ID?.ToString() + " ";
			}

			if (Full)
			{
				text = text + order + " ";
			}
		}
		else
		{
			if (OrderID)
			{
				text = text + "Ord: " + order.ID?.ToString() + " ";
			}

			if (Ticket)
			{
				text = text + "#" + command.ID?.ToString() + " ";
			}

			if (Full)
			{
				text = text + command + " ";
			}
		}

		// Quantity, price and type are extra parts only in short format; Price takes precedence
		// over Type, because the type-price string already carries the type.
		if (!Full)
		{
			if (Quantity && command.Version != null)
			{
				text = text + command.Version.Quantity.ToString() + " ";
			}

			if (Price)
			{
				text = text + order.TypePriceString + " ";
			}
			else if (Type)
			{
				text = text + order.Type.ToString() + " ";
			}
		}

		// Every part ends with one space, so dropping the last character removes the trailing
		// separator; when no option is on, the result stays empty.
		if (!string.IsNullOrEmpty(text))
		{
			text = text.Substring(0, text.Length - 1);
		}

		return text;
	}

	/// <summary>
	/// Gives the side, version quantity, contract and type/price, prefixed with "Modify to " for
	/// modify commands; a command without a version yields just its type name.
	/// </summary>
	public static string OrderCommandShort(IOrder order, ICommand cmd)
	{
		IVersion version = cmd.Version;
		if (version != null)
		{
			string text = $"{order.Side} {version.Quantity} {order.Contract} {version.GetTypePriceString()}";
			if (cmd.Type == CommandType.Modify)
			{
				text = "Modify to " + text;
			}

			return text;
		}

		return cmd.Type.ToString();
	}

	public string FormatTooltip(IFill fill)
	{
		return fill.ToString();
	}

	/// <summary>
	/// Joins the strings of active fills with newlines and skips inactive ones; the result is empty
	/// when no fill is active.
	/// </summary>
	public string FormatTooltip(IEnumerable<IFill> fills)
	{
		string empty = string.Empty;
		foreach (IFill fill in fills)
		{
			if (fill.IsActive)
			{
				if (!string.IsNullOrEmpty(empty))
				{
					empty += "\n";
				}

				empty += FormatTooltip(fill);
			}
		}

		return empty;
	}

	/// <summary>
	/// The order's own command shows the order and its total filled quantity; any other command
	/// gets the short command description.
	/// </summary>
	public string FormatTooltip(IOrder order, ICommand command)
	{
		if (command.Version?.ID != order.TicketNumber)
		{
			return OrderCommandShort(order, command);
		}

		return $"{order}\n{order.Fills.TotalQuantity} fill(s)";
	}

	/// <summary>
	/// Posts RaiseChanged through BeginInvoke on the InvokeControl singleton, so subscribers run on
	/// that control's thread and not on the client's event thread.
	/// </summary>
	private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs __)
	{
		if (Visible)
		{
			Singleton<InvokeControl>.Instance.BeginInvoke(new Action(RaiseChanged));
		}
	}

	private void TalriTia_OnOrderStateChanged(ITalriTia client, OrderStateChangedEventArgs e)
	{
		OnOrderStateChanged(e.Order);
	}

	/// <summary>
	/// Once the visibility, symbol and account checks pass, an order that the filter now rejects is
	/// removed (only if it was shown). A new order is added unless it is still Routing or Unknown,
	/// and every other case just refreshes the annotation tagged with its order ID.
	/// </summary>
	private void OnOrderStateChanged(IOrder order)
	{
		if (!Visible)
		{
			return;
		}

		if (order.Contract.Symbol != Symbol)
		{
			return;
		}

		if (OnlySelectedAccount && !ContainsAccount(order.Account))
		{
			return;
		}

		if (!Filter(order))
		{
			RaiseRemove(order);
		}
		else if (!_visibleOrders.ContainsKey(order) && order.CurrentState != BRIRETO.Api.Values.Orders.OrderState.Routing && order.CurrentState != BRIRETO.Api.Values.Orders.OrderState.Unknown)
		{
			RaiseAdd(order);
		}
		else
		{
			RaiseChanged("Order ID", order.ID);
		}
	}

	private void TalriTia_OnCommandUpdated(ITalriTia client, BRIRETO.Api.Orders.Commands.CommandUpdatedEventArgs e)
	{
		OnCommandUpdated(e.Order, e.Command);
	}

	/// <summary>
	/// Filter(order, command) passes only modify commands while Modifies is on. So any command of
	/// non-default type that fails it has its Ticket# annotation removed, and every update that
	/// gets past the early checks then refreshes the order's annotation.
	/// </summary>
	private void OnCommandUpdated(IOrder order, ICommand command)
	{
		if (!Visible)
		{
			return;
		}

		if (order.Contract.Symbol != Symbol)
		{
			return;
		}

		if (OnlySelectedAccount && !ContainsAccount(order.Account))
		{
			return;
		}

		if (command.Type != default(CommandType) && !Filter(order, command))
		{
			RaiseRemove("Ticket#", command.ID);
		}

		RaiseChanged("Order ID", order.ID);
	}

	private void TalriTia_OnOrderFilled(ITalriTia client, OrderFilledEventArgs e)
	{
		OnOrderFilled(e.Order, e.Fill);
	}

	/// <summary>
	/// An active fill is added. An inactive fill is taken out of its aggregated bucket, which is
	/// refreshed while it stays Active and removed once it is not; without aggregation the fill's
	/// own annotation is removed by Fill ID.
	/// </summary>
	private void OnOrderFilled(IOrder order, IFill fill)
	{
		if (!Visible || order.Contract.Symbol != Symbol || !ShowFills)
		{
			return;
		}

		if (OnlySelectedAccount && !ContainsAccount(order.Account))
		{
			return;
		}

		if (fill.IsActive)
		{
			RaiseAdd(order, fill);
		}
		else if (Aggregated)
		{
			AggregatedFillAnnotation aggregatedFillAnnotation = FindAggregatedFill(fill.Timestamp, OrCreate: false, order.Side.IsBuySide());
			if (aggregatedFillAnnotation == null)
			{
				return;
			}

			aggregatedFillAnnotation.Fills.Remove(fill);
			if (aggregatedFillAnnotation.Active)
			{
				RaiseChanged("Agg. Date/Time", aggregatedFillAnnotation.Point);
			}
			else
			{
				RaiseRemove("Agg. Date/Time", aggregatedFillAnnotation.Point);
			}
		}
		else
		{
			RaiseRemove("Fill ID", fill.ID);
		}
	}

	private void RaiseChanged()
	{
		this.Changed?.Invoke(this, null);
	}

	private void RaiseChanged(string Tag, object Value)
	{
		this.AnnotationChanged?.Invoke(this, Tag, Value);
	}

	/// <summary>
	/// Needs a current version with a command. The order is recorded as visible before the command
	/// is raised, even when RaiseAdd then emits nothing because Add has no subscriber.
	/// </summary>
	private void RaiseAdd(IOrder order)
	{
		if (_visibleOrders.IndexOfKey(order) == -1 && order.Versions.Current?.Command != null)
		{
			_visibleOrders.Add(order, order);
			RaiseAdd(order, order.Versions.Current.Command);
		}
	}

	private void RaiseRemove(IOrder order)
	{
		int num = _visibleOrders.IndexOfKey(order);
		if (num > -1)
		{
			_visibleOrders.RemoveAt(num);
			RaiseRemove("Order ID", order.ID);
		}
	}

	/// <summary>
	/// Cancel commands never get an annotation. With AnchorToHighLow, the first command in a bar
	/// bucket raises Add with the bucket, and later commands in the same bar and side only raise
	/// AnnotationChanged with the bucket's Point.
	/// </summary>
	private void RaiseAdd(IOrder order, ICommand command)
	{
		if (this.Add != null && command.Type != CommandType.Cancel)
		{
			if (AnchorToHighLow)
			{
				AggregatedOrderAnnotation aggregatedOrderAnnotation = FindAggregatedOrder(command.Timestamp, orCreate: false, order.Side.IsBuySide());
				if (aggregatedOrderAnnotation == null)
				{
					aggregatedOrderAnnotation = FindAggregatedOrder(command.Timestamp, orCreate: true, order.Side.IsBuySide());
					aggregatedOrderAnnotation.AddCommand(command);
					this.Add(aggregatedOrderAnnotation);
				}
				else
				{
					aggregatedOrderAnnotation.AddCommand(command);
					RaiseChanged("Agg. Date/Time", aggregatedOrderAnnotation.Point);
				}
			}
			else
			{
				this.Add(new OrderAnnotation(this, order, command));
			}
		}
	}

	/// <summary>
	/// Mirrors the command case for fills: with Aggregated, the first fill of a bar and side raises
	/// Add for the bucket, and later fills raise AnnotationChanged for it.
	/// </summary>
	private void RaiseAdd(IOrder order, IFill fill)
	{
		if (this.Add != null)
		{
			if (Aggregated)
			{
				AggregatedFillAnnotation aggregatedFillAnnotation = FindAggregatedFill(fill.Timestamp, OrCreate: false, order.Side.IsBuySide());
				if (aggregatedFillAnnotation == null)
				{
					aggregatedFillAnnotation = FindAggregatedFill(fill.Timestamp, OrCreate: true, order.Side.IsBuySide());
					aggregatedFillAnnotation.Fills.Add(fill);
					this.Add(aggregatedFillAnnotation);
				}
				else
				{
					aggregatedFillAnnotation.Fills.Add(fill);
					RaiseChanged("Agg. Date/Time", aggregatedFillAnnotation.Point);
				}
			}
			else
			{
				this.Add(new FillAnnotation(this, order, fill));
			}
		}
	}

	private void RaiseRemove(string tag, object value)
	{
		this.Remove?.Invoke(this, tag, value);
	}

	/// <summary>
	/// Two providers are equal when they have the same symbol; the constant hash code agrees with
	/// that, though it puts every instance in one hash bucket.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (!(obj is OrderAnnotations orderAnnotations))
		{
			return false;
		}

		return orderAnnotations.Symbol == Symbol;
	}

	public override int GetHashCode()
	{
		return 0;
	}

	/// <summary>
	/// A working order is shown only when Working is on. A final order is shown when it is Rejected
	/// or Cancelled with the matching flag on, or Completed while ShowOrders is on; any other final
	/// state is hidden. For example, a cancelled order with Cancelled off falls through to false.
	/// </summary>
	private bool Filter(IOrder order)
	{
		if (OnlySelectedAccount && !ContainsAccount(order.Account))
		{
			return false;
		}

		if (!order.IsFinalState)
		{
			return Working;
		}

		if ((order.CurrentState == BRIRETO.Api.Values.Orders.OrderState.Rejected && Rejected) || (order.CurrentState == BRIRETO.Api.Values.Orders.OrderState.Cancelled && Cancelled))
		{
			return true;
		}

		if (order.CurrentState == BRIRETO.Api.Values.Orders.OrderState.Completed)
		{
			return ShowOrders;
		}

		return false;
	}

	/// <summary>
	/// A fill passes unless the selected-account filter excludes its order's account.
	/// </summary>
	private bool Filter(IFill fill)
	{
		if (OnlySelectedAccount && !ContainsAccount(fill.Order.Account))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns false when no account or block is selected, because the empty Optional falls through
	/// to IfNone(false).
	/// </summary>
	private bool ContainsAccount(IAccount account)
	{
		return Prelude.Optional(Hub.Accounts.SelectedMultiAssetAob.Value).Map((IMultiAssetAccountOrBlock maAob) => AccountOrBlockFuncs.ContainsAccount(maAob, account)).IfNone(false);
	}

	/// <summary>
	/// Only modify commands pass, and only while Modifies is on; creation and other commands never
	/// pass here.
	/// </summary>
	private bool Filter(IOrder order, ICommand command)
	{
		if (command.Type != CommandType.Modify || !Modifies)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Aligns the time to a bar key and returns that bar's long or short half. Two buy fills in the
	/// same bar get the same key and so share the Long annotation. Without OrCreate a missing bar
	/// gives null; with it, a new pair holding both halves is stored.
	/// </summary>
	private AggregatedFillAnnotation FindAggregatedFill(DateTime dt, bool OrCreate, bool Long)
	{
		DateTime key = AlignTime(dt);
		int num = _aggregatedFills.IndexOfKey(key);
		if (num >= 0)
		{
			if (!Long)
			{
				return _aggregatedFills.Values[num].Short;
			}

			return _aggregatedFills.Values[num].Long;
		}

		if (!OrCreate)
		{
			return null;
		}

		AggregatedFillAnnotationPair value = new AggregatedFillAnnotationPair(this, key);
		_aggregatedFills.Add(key, value);
		if (!Long)
		{
			return value.Short;
		}

		return value.Long;
	}

	/// <summary>
	/// Converts to local time and aligns it to the timeframe grid, whose base is today minus ten
	/// days plus the stored alignment offset. When the timeframe is zero and History has bars, the
	/// bar found by History.Find replaces the result. Keys are local times, so Get converts them
	/// back to UTC for its range checks.
	/// </summary>
	private DateTime AlignTime(DateTime dt)
	{
		dt = dt.ToLocalTime();
		DateTime startTime = dt;
		double lastTimeframeMinutes = _lastTimeframeMinutes;
		TimeSpan timeAlignment = _timeAlignment;
		DateTime dt2 = GeneralContractInfo.AlignTime(startTime, lastTimeframeMinutes, DateTime.Today.AddDays(-10.0).Add(timeAlignment));
		if (_lastTimeframeMinutes == 0.0 && History.MainSeries.Count > 0)
		{
			int num = History.Find(dt2);
			if (num > -1)
			{
				dt2 = History.MainSeries[num].Timestamp;
			}
		}

		return dt2;
	}

	private AggregatedOrderAnnotation FindAggregatedOrder(DateTime dt, bool orCreate, bool Long)
	{
		DateTime key = AlignTime(dt);
		int num = _aggregatedOrders.IndexOfKey(key);
		if (num >= 0)
		{
			if (!Long)
			{
				return _aggregatedOrders.Values[num].Short;
			}

			return _aggregatedOrders.Values[num].Long;
		}

		if (!orCreate)
		{
			return null;
		}

		AggregatedOrderAnnotationPair value = new AggregatedOrderAnnotationPair(this, key);
		_aggregatedOrders.Add(key, value);
		if (!Long)
		{
			return value.Short;
		}

		return value.Long;
	}

	/// <summary>
	/// As an iterator this runs only when enumerated, so the clearing and the stored timeframe take
	/// effect on the first MoveNext and not on the call. While hidden it yields nothing and leaves
	/// the buckets as they were. Range checks are in UTC and include both ends.
	/// </summary>
	public IEnumerable<IAutoAnnotation> Get(DateTime from, DateTime to, Timeframe timeframe, TimeSpan timeAlignment)
	{
		if (!Visible)
		{
			yield break;
		}

		_aggregatedFills.Clear();
		_aggregatedOrders.Clear();
		_timeAlignment = timeAlignment;
		_lastTimeframeMinutes = timeframe.Minutes;
		from = from.ToUniversalTime();
		to = to.ToUniversalTime();
		foreach (IOrder order in Client.Orders.Get())
		{
			if (order.Contract.Symbol != Symbol)
			{
				continue;
			}

			if (Filter(order))
			{
				// The order's own annotation needs the order timestamp in range, but its commands
				// below are range-checked on their own timestamps.
				if (from <= order.Timestamp && order.Timestamp <= to)
				{
					// Get only adds to the visible set; orders leave it only through RaiseRemove.
					if (!_visibleOrders.ContainsKey(order))
					{
						_visibleOrders.Add(order, order);
					}

					if (AnchorToHighLow)
					{
						// With anchoring, the creation command is collected into the order's bar
						// bucket; otherwise an annotation with a null command stands for the order
						// itself.
						FindAggregatedOrder(order.Timestamp, orCreate: true, order.Side.IsBuySide()).AddCommand(order.Commands.CreationCommand);
					}
					else
					{
						yield return new OrderAnnotation(this, order, null);
					}
				}

				foreach (ICommand command in order.Commands)
				{
					if (Filter(order, command) && from <= command.Timestamp && command.Timestamp <= to)
					{
						if (AnchorToHighLow)
						{
							FindAggregatedOrder(command.Timestamp, orCreate: true, order.Side.IsBuySide()).AddCommand(command);
						}
						else
						{
							yield return new OrderAnnotation(this, order, command);
						}
					}
				}
			}

			// Fills are checked for every order of the symbol, including orders the order filter
			// rejected, subject only to the fill filter, being active and the range.
			if (!ShowFills)
			{
				continue;
			}

			foreach (IFill fill in order.Fills)
			{
				if (!Filter(fill) || !fill.IsActive || !(from <= fill.Timestamp) || !(fill.Timestamp <= to))
				{
					continue;
				}

				if (Aggregated)
				{
					FindAggregatedFill(fill.Timestamp, OrCreate: true, order.Side.IsBuySide()).Fills.Add(fill);
				}
				else
				{
					yield return new FillAnnotation(this, order, fill);
				}
			}
		}

		// Buckets are emitted only after every order has been collected, so each one holds all of
		// its fills; per bar, the long bucket comes before the short one, and buckets that are not
		// Active are skipped.
		if (Aggregated)
		{
			foreach (KeyValuePair<DateTime, AggregatedFillAnnotationPair> item in _aggregatedFills)
			{
				if (!(from <= item.Key.ToUniversalTime()) || !(item.Key.ToUniversalTime() <= to))
				{
					continue;
				}

				AggregatedFillAnnotation longFills = item.Value.Long;
				AggregatedFillAnnotation shortFills = item.Value.Short;
				if (longFills.Active)
				{
					yield return longFills;
				}

				if (shortFills.Active)
				{
					yield return shortFills;
				}
			}
		}

		// Order buckets exist only when anchoring is on; otherwise the orders were already yielded
		// individually above.
		if (!AnchorToHighLow)
		{
			yield break;
		}

		foreach (KeyValuePair<DateTime, AggregatedOrderAnnotationPair> item in _aggregatedOrders)
		{
			if (!(from <= item.Key.ToUniversalTime()) || !(item.Key.ToUniversalTime() <= to))
			{
				continue;
			}

			AggregatedOrderAnnotation longOrders = item.Value.Long;
			AggregatedOrderAnnotation shortOrders = item.Value.Short;
			if (longOrders.Active)
			{
				yield return longOrders;
			}

			if (shortOrders.Active)
			{
				yield return shortOrders;
			}
		}
	}

	/// <summary>
	/// Same four tag names as the constants at the top of the class.
	/// </summary>
	[Browsable(false)]
	public IEnumerable<string> TagNames => new string[4] { "Order ID", "Ticket#", "Fill ID", "Agg. Date/Time" };

	[Browsable(false)]
	public string Name => Symbol + " Orders";

	public void Activate()
	{
		Hook();
	}

	public void Deactivate()
	{
		Unhook();
	}

	/// <summary>
	/// Returns a new instance with default settings; no property values and no History are carried
	/// over.
	/// </summary>
	public IAutoAnnotationProvider Clone()
	{
		return new OrderAnnotations();
	}

	/// <summary>
	/// Supplies Symbol for every symbol check and the bars that AlignTime uses when no timeframe is
	/// stored.
	/// </summary>
	[Browsable(false)]
	public HistoryTimeSeries History { get; set; }

	[Browsable(false)]
	public bool MasterOnly => false;
}
