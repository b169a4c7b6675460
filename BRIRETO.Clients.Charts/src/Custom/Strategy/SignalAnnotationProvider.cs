/*
 * Supplies chart annotations for strategy orders held in one order list. For a requested time
 * range it yields one fill marker per order, plus text labels that group same-side orders
 * completing at the same time. The back-test hooks and AddOrder fill the list, and each list or
 * appearance change raises Changed so the chart can ask for annotations again. The annotation
 * objects keep a reference to the provider and read its colors, font and color mode when queried,
 * so new settings apply without rebuilding them. LinkedOrderTriangle and SignalText draw the marks
 * and labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TradeMode;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;
using Color=System.Drawing.Color;
using StoredFont = BRIRETO.Clients.Charts.Details.StoredFont;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
	public class SignalAnnotationProvider : IAutoAnnotationProvider, IDisposable
	{
		private StoredFont _font = new StoredFont();
		private StoredColor _buyColor = (StoredColor)0xFF80FF00u;
		private StoredColor _sellColor = (StoredColor)0xFFF00080u;
		private StoredColor _profitColor = Color.Green;
		private StoredColor _lossColor = Color.Red;
		private StoredColor _textColor = Color.Gray;
		private SignalAnnotationColorMode _colorMode;
		private bool _Visible = true;
		private HistoryTimeSeries _History;
		/// <summary>
		/// Get finds its range by binary search on CompleteTime, so this list must stay in
		/// CompleteTime order.
		/// </summary>
		private readonly StrategyOrderExtList _orders = new StrategyOrderExtList();

		public event EventHandler Changed;
		public event AddAnnotationEvent Add;
		public event AnnotationEvent Remove;
		public event AnnotationEvent AnnotationChanged;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SignalAnnotationProvider()
		{
		}

		/// <summary>
		/// Clone uses this constructor: settings are copied, but the order list is the same object
		/// as the original's, so orders added through either provider show in both. History is not
		/// copied. The handler attached here makes list changes raise Changed on the copy, and
		/// Dispose removes it.
		/// </summary>
		public SignalAnnotationProvider(SignalAnnotationProvider original)
		{
			_orders = original._orders;
			_font = original._font;
			_buyColor = original._buyColor;
			_sellColor = original._sellColor;
			_profitColor = original._profitColor;
			_lossColor = original._lossColor;
			_textColor = original._textColor;
			_colorMode = original._colorMode;
			_Visible = original._Visible;

			// Subscribe
			_orders.ListChanged += this.Orders_ListChanged;
		}

		/// <summary>
		/// Each add, remove or change of the order list becomes one Changed notification, and the
		/// event arguments are dropped.
		/// </summary>
		private void Orders_ListChanged(BaseExtList<StrategyOrder> sender, ListEventArgs<StrategyOrder> args)
		{
			RaiseChanged();
		}

		[Description("Font of orders")]
		[DisplayName("Font")]
		[Category("Appearance")]
		[XmlSerializable]
		public StoredFont Font
		{
			get
			{
				return _font;
			}
			set
			{
				if (_font != value) {
					_font = value;
					RaiseChanged();
				}
			}
		}

		/// <summary>
		/// Changed carries null event args, so listeners get only the sender.
		/// </summary>
		private void RaiseChanged()
		{
			if (Changed != null)
			{
				Changed(this, null);
			}
		}

		[Description("Color of buy orders")]
		[DisplayName("Buy Orders")]
		[Category("Appearance")]
		[XmlSerializable]
		[DefaultValue(typeof(StoredColor), "Green")]
		public StoredColor BuyColor
		{
			get
			{
				return _buyColor;
			}
			set
			{
				if (_buyColor != value)
				{
					_buyColor = value;
					RaiseChanged();
				}
			}
		}

		[Description("Color of sell orders")]
		[DisplayName("Sell Orders")]
		[Category("Appearance")]
		[XmlSerializable]
		[DefaultValue(typeof(StoredColor), "Red")]
		public StoredColor SellColor
		{
			get
			{
				return _sellColor;
			}
			set
			{
				if (_sellColor != value)
				{
					_sellColor = value;
					RaiseChanged();
				}
			}
		}

		[Description("Color of profit orders (Color Mode should be ProfitLoss)")]
		[DisplayName("Profit Orders")]
		[Category("Appearance")]
		[XmlSerializable]
		[DefaultValue(typeof(StoredColor), "Green")]
		public StoredColor ProfitColor
		{
			get
			{
				return _profitColor;
			}
			set
			{
				if (_profitColor != value)
				{
					_profitColor = value;
					RaiseChanged();
				}
			}
		}

		[Description("Color of loss orders (Color Mode should be ProfitLoss)")]
		[DisplayName("Loss Orders")]
		[Category("Appearance")]
		[XmlSerializable]
		[DefaultValue(typeof(StoredColor), "Red")]
		public StoredColor LossColor
		{
			get
			{
				return _lossColor;
			}
			set
			{
				if (_lossColor != value)
				{
					_lossColor = value;
					RaiseChanged();
				}
			}
		}

		[Description("Color mode: sell/buy or profit/loss")]
		[DisplayName("Color Mode")]
		[Category("Appearance")]
		[XmlSerializable]
		public SignalAnnotationColorMode ColorMode
		{
			get { return _colorMode; }
			set
			{
				if (_colorMode != value)
				{
					_colorMode = value;
					RaiseChanged();
				}
			}
		}
		
		[Description("Text color of signals")]
		[DisplayName("Signal Color")]
		[Category("Appearance")]
		[XmlSerializable]
		[DefaultValue(typeof(StoredColor), "Gray")]
		public StoredColor TextColor
		{
			get
			{
				return _textColor;
			}
			set
			{
				if (_textColor != value)
				{
					_textColor = value;
					RaiseChanged();
				}
			}
		}
		
		#region IAutoAnnotationProvider Members

		public IEnumerable<IAutoAnnotation> Get(DateTime from, DateTime to, Timeframe timeframe, TimeSpan timeAlignment)
		{
			if (Visible)
			{
				// IndexOf returns the index of an order at exactly that time, or else the
				// insertion point. The +1 keeps an order stamped exactly at `to` in range, and Min
				// caps the bound at Count. Example: with orders at 10, 20 and 30 and from = to =
				// 20, indxFrom = 1 and indxTo = 2, so only the order at 20 is visited.
				var indxFrom = Math.Max(0, _orders.IndexOf(from));
				var indxTo = Math.Min(_orders.IndexOf(to) + 1, _orders.Count);

				// There is one open label per side. Orders of that side completing at the same
				// time are collected into it, and a label is yielded only when a later order of
				// that side has a different time, or when the loop ends.
				SignalAnnotation saBuy = null;
				SignalAnnotation saSell = null;
				for (int i = indxFrom; i < indxTo; ++i)
				{
					StrategyOrder order = _orders[i];
					SignalAnnotation sa;
					if (order.IsBuy)
						sa = saBuy;
					else
						sa = saSell;

					// Example: buys at 10, 10 and 20 give one buy label holding both orders at 10,
					// yielded when the order at 20 arrives. The order at 20 then starts a new
					// label, which is yielded after the loop.
					if (sa == null || sa.Point != order.CompleteTime)
					{
						if (sa != null)
							yield return sa;

						sa = new SignalAnnotation(this, order.IsBuy);

						if (order.IsBuy)
							saBuy = sa;
						else
							saSell = sa;
					}
					sa.Orders.Add(order);

					// Every order in range also yields its own fill marker, so labels and markers
					// come out interleaved.
					yield return new StrategyFillAnnotation(this, order);
				}

				// Labels still open after the loop are flushed, sell before buy.
				if (saSell != null)
					yield return saSell;

				if (saBuy != null)
					yield return saBuy;
			}
		}

		[Browsable(false)]
		public IEnumerable<string> TagNames
		{
			// No tags are offered; GetTag on both annotation types returns null.
			get { return new string[0]; }
		}

		[Browsable(false)]
		public string Name
		{
			get { return BRIRETO.WinForms.Classes.Resources.Localize("Strategy Orders"); }
		}

		[Browsable(false)]
		public HistoryTimeSeries History
		{
			get { return _History; }
			set { _History = value; }
		}

		[XmlSerializable]
		public bool Visible
		{
			get { return _Visible; }
			set
			{
				if (_Visible != value)
				{
					_Visible = value;
					RaiseChanged();
				}
			}
		}

		public void Activate()
		{
		}

		public void Deactivate()
		{
		}

		public IAutoAnnotationProvider Clone()
		{
			return new SignalAnnotationProvider(this);
		}

		#endregion IAutoAnnotationProvider Members

		#region Non-interface

		protected void RaiseAdd(IAutoAnnotation annotation)
		{
			if (Add != null)
				Add(annotation);
		}

		protected void RaiseRemove(IAutoAnnotationProvider provider, string tag, object value)
		{
			if (Remove != null)
				Remove(provider, tag, value);
		}

		protected void RaiseAnnotationChanged(IAutoAnnotationProvider provider, string tag, object value)
		{
			if (AnnotationChanged != null)
				AnnotationChanged(provider, tag, value);
		}

		/// <summary>
		/// Replaces the whole list with a back-test result and raises a single Changed for the
		/// batch.
		/// </summary>
		internal void AfterBackTest(List<StrategyOrder> list)
		{
			// Accept everything from the list
			// This will also sort them
			this._orders.Clear();
			this._orders.AddRange(list);

			RaiseChanged();
		}
		internal void BeforeBackTest()
		{
			// This will clear all of them in form
			_orders.Clear();

			RaiseChanged();
		}

		/// <summary>
		/// Only filled orders are added, and an order already in the list is skipped, so repeated
		/// fill reports add it once.
		/// </summary>
		internal void AddOrder(StrategyOrder order)
		{
			if (order.CurrentState == Api.Values.Orders.OrderState.Filled && !this._orders.Has(order))
			{
				this._orders.Add(order);

				RaiseChanged();
			}
		}

        [Browsable(false)]
		public bool MasterOnly
		{
			get { return true; }
		}

		#endregion Non-interface

        #region IDisposable Support
        /// <summary>
        /// Detaches the list handler but does not clear the list, so other providers sharing it
        /// keep their orders.
        /// </summary>
        public void Dispose()
        {
            if (this._orders != null)
            {
                this._orders.ListChanged -= this.Orders_ListChanged;
            }
        }
        #endregion IDisposable Support
    }

	#region SignalAnnotation

	/// <summary>
	/// Text label for a group of same-side orders completing at one time. Point reads the first
	/// order, so Get adds an order right after creating a label.
	/// </summary>
	class SignalAnnotation : IAutoAnnotation
	{
		private readonly bool _buy;
		private readonly SignalAnnotationProvider _provider;
		internal readonly List<StrategyOrder> Orders = new List<StrategyOrder>();

		public SignalAnnotation(SignalAnnotationProvider provider, bool buy)
		{
			_buy = buy;
			_provider = provider;
		}

		public DateTime Point { get { return Orders[0].CompleteTime; } }

		/// <summary>
		/// Always 0. In AnchorTo, buys name "Low" and sells name "High".
		/// </summary>
		public double Price { get { return 0; } }

		public string Text
		{
			get
			{
				// Builds one line per order name and drops the trailing newline with Substring.
				// Example: orders "Entry" and "Exit" give "Entry\nExit".
				var a = string.Empty;
				foreach (StrategyOrder o in this.Orders)
				{
					a += o.OrderName + "\n";
				}
				return a.Substring(0,a.Length - 1);
			}
		}

		public string Tooltip
		{
			get
			{
				var a = string.Empty;
				foreach (StrategyOrder o in this.Orders)
				{
					// Each line reads like "#12: Exit. Entry: #7" when the order has an entry
					// order, or "#12: Exit" when it does not.
					a += string.Format("#{0}: {1}", o.TicketNumber, o.OrderName);
					if (o.EntryOrder != null)
						a += string.Format(@". Entry: #{0}", o.EntryOrder.TicketNumber);
					a += "\n";
				}
				return a.Substring(0, a.Length - 1);
			}
		}

		public object GetTag(string name)
		{
			return null;
		}

		public string AnchorTo
		{
			get { return _buy ? "Low" : "High"; }
		}

		public Color BackColor
		{
			// Labels use the side colors only; the profit/loss color mode affects fill markers.
			get { return _buy ? _provider.BuyColor : _provider.SellColor; }
		}

		public Color ForeColor
		{
			get { return _provider.TextColor; }
		}

		public DrawingObject CreateContainer()
		{
			return new SignalText(_buy, _provider.Font);
		}

		public IAutoAnnotationProvider Provider { get { return this._provider; } }
	}

	#endregion SignalAnnotation

	#region SignalText

	/// <summary>
	/// Rectangle-cornered text box, placed below its anchor point for buys and above it for sells.
	/// </summary>
	class SignalText : CAText
	{
		private readonly bool _buy;
		public SignalText(bool Buy, StoredFont Font)
		{
			this.Font = Font;
			_buy = Buy;
		}

		protected override CornerType Corners
		{
			get { return CornerType.Rectangle; }
		}

		public override RectangleF Bounds
		{
			get
			{
				// The size is measured with the WinForms TextRenderer and the box is centered
				// horizontally on One. With height 14 and One.Y = 100, a buy box spans 105–119 and
				// a sell box 81–95, a 5-pixel gap either way, since screen Y grows downward.
				var sz = System.Windows.Forms.TextRenderer.MeasureText(Text, Font);
				return new RectangleF(One.X - sz.Width / 2, One.Y + (_buy ? 5 : -5 - sz.Height), sz.Width, sz.Height);
			}
		}

		protected internal override void Draw(Graphics g)
		{
			// The text is drawn centered in the same Bounds rectangle, in the object's Color.
			using (var brush = new SolidBrush(Color))
			{
				using (var f = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center })
				{
					g.DrawString(Text, Font, brush, Bounds, f);
				}
			}
		}
	}

	#endregion SignalText

	#region StrategyFillAnnotation

	/// <summary>
	/// Marker for one filled order at its completion time and average fill price. It has no text,
	/// only a tooltip with quantity, price, name and ticket.
	/// </summary>
	class StrategyFillAnnotation : IAutoAnnotation
	{
		private readonly StrategyOrder _order;

		private readonly SignalAnnotationProvider _provider;

		public StrategyFillAnnotation(SignalAnnotationProvider provider, StrategyOrder order)
		{
			_order = order;
			_provider = provider;
		}

		public DateTime Point
		{
			get { return _order.CompleteTime; }
		}

		public double Price
		{
			get { return _order.AvgFillPrice; }
		}

		public string Text
		{
			get { return string.Empty; }
		}

		public string Tooltip
		{
			get
			{
				return string.Format("{0} @ {1} ({2}, #{3})",
					_order.FilledQty, _order.AvgFillPrice, _order.OrderName, _order.TicketNumber);
			}
		}

		public object GetTag(string name)
		{
			return null;
		}

		public string AnchorTo
		{
			get { return string.Empty; }
		}

		public Color BackColor
		{
			get
			{
				// Side colors apply in SellBuy mode and also to orders without an entry order, so
				// in ProfitLoss mode entry orders keep their buy/sell colors.
				if (_provider.ColorMode == SignalAnnotationColorMode.SellBuy || _order.EntryOrder == null)
					return _order.IsBuy ? _provider.BuyColor : _provider.SellColor;

				// income is the exit price minus the entry price, negated when the entry was a
				// sell. Example: a sell entry at 100 and an exit at 95 give -5, negated to 5,
				// which is profit. A buy entry at 100 with an exit at 95 stays at -5, which is
				// loss. Zero counts as profit.
				double income = _order.AvgFillPrice - _order.EntryOrder.AvgFillPrice;
				if (!_order.EntryOrder.IsBuy)
					income = -income;
				return income >= 0 ? _provider.ProfitColor : _provider.LossColor;
			}
		}

		public Color ForeColor
		{
			get { return Color.Empty; }
		}

		public DrawingObject CreateContainer()
		{
			// An order with an entry order draws a triangle linked back to the entry's time and
			// price; any other order draws a plain triangle.
			return _order.EntryOrder != null
				? new LinkedOrderTriangle(_order.EntryOrder.CompleteTime, _order.EntryOrder.AvgFillPrice)
				: (DrawingObject)new OrderTriangle();
		}

		public IAutoAnnotationProvider Provider { get { return this._provider; } }
	}

	#endregion StrategyFillAnnotation

	#region LinkedOrderTriangle

	/// <summary>
	/// Triangle whose second corner sits at another order's time and price, joined to the first
	/// corner by a dotted line.
	/// </summary>
	class LinkedOrderTriangle : OrderTriangle
	{
		private readonly DateTime SecondPoint;
		private readonly double SecondPrice;

		public LinkedOrderTriangle(DateTime secondPoint, double secondPrice)
			: base(true)
		{
			SecondPoint = secondPoint;
			SecondPrice = secondPrice;
		}

		protected internal override void Draw(Graphics g)
		{
			// Corner2 is set to the entry time, then nudged by one bar. Without ShowOpenTimes, the
			// index moves forward one if the bar at it is stamped at or before that time. With
			// ShowOpenTimes, it moves back one if the bar is stamped after.
			Corner2.X = SecondPoint;
			if (!Owner.Chart.CurrentProfile.ShowOpenTimes)
			{
				if (Corner2.IndexPoint.Timestamp <= Corner2.X)
					Corner2.IndexX++;
			}
			else
			{
				if (Corner2.IndexPoint.Timestamp > Corner2.X)
					Corner2.IndexX--;
			}

			Corner2.Y = SecondPrice;
			// The base triangle is drawn first, then the dotted line from One to Two in the
			// marker's back color.
			base.Draw(g);
			var p1 = One;
			var p2 = Two;
			using (var pen = new Pen(BackColor))
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				g.DrawLine(pen, p1, p2);
			}
		}
	}

	#endregion LinkedOrderTriangle

	/// <summary>How fill marks are coloured: by side (buy/sell), or an exit by the trade's profit or loss.</summary>
	public enum SignalAnnotationColorMode
	{
		SellBuy,
		ProfitLoss
	}
}
