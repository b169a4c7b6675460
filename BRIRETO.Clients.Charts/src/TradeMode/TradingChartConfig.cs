/*
 * Holds a chart's trade-mode display and order settings, marked for XML serialization and shown in
 * a property grid through its category, name and default attributes. Each setter stores a value
 * only when it differs and, apart from UsedStrategy and CheckedStrategy, then fires Changed, so
 * listeners react once per real change. Several numeric setters keep ranges by ignoring or raising
 * invalid input.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.WinForms.Classes;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.TradeMode
{
	[XmlSerializable]
	public class TradingChartConfig
	{
		int _HeldOpacity = 50;
		bool _AutoZoomOrders = true;
		/// <summary>
		/// _SafeModifyTicks and _StopOffset start inside the ranges their setters enforce (3 of at
		/// least 1, and 2 of 1 to 15).
		/// </summary>
		int _SafeModifyTicks = 3;
		int _DefaultQuantity = 1;
		int _StopOffset = 2;
		/// <summary>
		/// Assigned straight from a Color, which relies on a conversion to StoredColor, while the
		/// sell and buy colors use its constructor.
		/// </summary>
		StoredColor _TradeLineColor = System.Drawing.Color.Blue;
		DashStyle _AvgPriceStyle = DashStyle.Dash;
		bool _AvgPriceVisible = true;
		bool _HideCrosshair = true;
        string _UsedStrategy = string.Empty;
        StoredFont _OrderHintFont = new StoredFont();
        StoredFont _OrderFont = new StoredFont();
        StoredColor _SellColor = new StoredColor(System.Drawing.Color.Red);
        StoredColor _BuyColor = new StoredColor(System.Drawing.Color.Green);
        /// <summary>
        /// Starts at the enum's zero value, DashStyle.Solid, which matches its DefaultValue
        /// attribute.
        /// </summary>
        DashStyle _StopStyle;
        ShowTracedOrdersMode _ShowOrders = ShowTracedOrdersMode.TradingMode;
        TextAlignment _TradeDescriptionAlignment;
        bool _CheckedStrategy;

        public event EventHandler Changed;
        void RaiseChanged()
        {
            // Does nothing when no handler is attached.
            if (Changed != null) { Changed(this, EventArgs.Empty); }
        }
		[Category("Appearance"), DisplayName("Order Font"), Description("Font of orders")]
		public StoredFont OrderFont
		{
			get { return _OrderFont; }
			// Assigning the same font instance again raises no event.
			set
			{
				if (_OrderFont != value)
				{
					_OrderFont = value;
					RaiseChanged();
				}
			}
		}
		[Category("Appearance"), DisplayName("Order Hint Font"), Description("Font of order hints"), ValueRange(1, 40)]
		public StoredFont OrderHintFont
		{
			get { return _OrderHintFont; }
			set
			{
				if (_OrderHintFont != value)
				{
					_OrderHintFont = value;
					RaiseChanged();
				}
			}
		}
		[Category("Appearance"), DisplayName("Sell Color"), DefaultValue(typeof(StoredColor), "Red"), Description("Color of sell orders")]
		public StoredColor SellColor
		{
			get { return _SellColor; }
			set
			{
				if (_SellColor != value)
				{
					_SellColor = value;
					RaiseChanged();
				}
			}

		}
		[Category("Appearance"), DisplayName("Buy Color"), DefaultValue(typeof(StoredColor), "Green"), Description("Color of buy orders")]
		public StoredColor BuyColor
		{
			get { return _BuyColor; }
			set
			{
				if (_BuyColor != value)
				{
					_BuyColor = value;
					RaiseChanged();
				}
			}
		}
		[Category("Appearance"), DisplayName("Stop Line Style"), TypeConverter(typeof(DashStyleConverter)), DefaultValue(DashStyle.Solid), Description("Line style of STOP orders")]
		public DashStyle StopStyle
		{
			get { return _StopStyle; }
			set
			{
				if (_StopStyle != value)
				{
					_StopStyle = value;
					RaiseChanged();
				}
			}
		}
		[Category("Appearance"), DisplayName("Opacity of Held Orders, 0..100"), DefaultValue(50), Description("Line style of STOP orders")]
		public int HeldOpacity
		{
			get { return _HeldOpacity; }
			set
			{
				// Out-of-range values are ignored rather than clamped: setting 120 keeps the old
				// value, while 0 and 100 are accepted.
				if (_HeldOpacity != value && 0 <= value && value <= 100)
				{
					_HeldOpacity = value;
					RaiseChanged();
				}
			}
		}
		/// <summary>
		/// The DefaultValue here matches the field's starting value, TradingMode.
		/// </summary>
		[Category("Orders"), DisplayName("Show Orders"), DefaultValue(ShowTracedOrdersMode.TradingMode), Description("Controls when to show Trade Mode orders")]
		public ShowTracedOrdersMode ShowOrders
		{
			get { return _ShowOrders; }
			set
			{
				if (_ShowOrders != value)
				{
					_ShowOrders = value;
					RaiseChanged();
				}
			}
		}
		[Category("Orders"), DisplayName("Auto-Zoom Orders on the Chart")]
		public bool AutoZoomOrders
		{
			get { return _AutoZoomOrders; }
			set
			{
				if (_AutoZoomOrders != value)
				{
					_AutoZoomOrders = value;
					RaiseChanged();
				}
			}
		}
		[Category("Orders"), DisplayName("Safe Traced Modify, ticks"), DefaultValue(3)
		, Description("Controls the maximum of price modifications that can be performed by Traced Orders tool without confirmation")]
		public int SafeModifyTicks
		{
			get { return _SafeModifyTicks; }
			set
			{
				if (_SafeModifyTicks != value)
				{
					// Zero or negative input is raised to 1, so setting -5 stores 1; from a
					// current 1, setting 0 stores 1 again and still fires Changed.
					if (value <= 0)
						value = 1;
					_SafeModifyTicks = value;
					RaiseChanged();
				}
			}
		}
		/// <summary>
		/// Hidden from the property grid, so it is set only from code.
		/// </summary>
		[Browsable(false), DefaultValue(1)]
		public int DefaultQuantity
		{
			get { return _DefaultQuantity; }
			set
			{
				if (_DefaultQuantity != value)
				{
					// Accepts zero and positive values only; -1 or lower is dropped and raises
					// nothing.
					if (value > -1)
					{
						_DefaultQuantity = value;
						RaiseChanged();
					}
				}
			}
		}
		[Category("Orders"), DisplayName("Stop Offset, ticks"), DefaultValue(2)
		, Description("Describes a sensitivity of STOP order placement: STOP order will be able for placement, if its price is more/less than the Last price on a selected number of ticks")]
		public int StopOffset
		{
			get { return _StopOffset; }
			set
			{
				if (_StopOffset != value)
				{
					// Only 1 through 15 are kept; 0 or 16 leaves the old value in place.
					if (0 < value && value < 16)
					{
						_StopOffset = value;
						RaiseChanged();
					}
				}
			}
		}
		[Category("Trade line"), DisplayName("Color"), DefaultValue(typeof(StoredColor), "Blue"), Description("Color of trade line")]
		public StoredColor TradeLineColor
		{
			get { return _TradeLineColor; }
			set
			{
				if (_TradeLineColor != value)
				{
					_TradeLineColor = value;
					RaiseChanged();
				}
			}
		}
		[Category("Trade line"), DisplayName("Alignment"), DefaultValue(TextAlignment.Left), Description("Alignment of order descriptions")]
		public TextAlignment TradeDescriptionAlignment
		{
			get { return _TradeDescriptionAlignment; }
			set
			{
				if (_TradeDescriptionAlignment != value)
				{
					_TradeDescriptionAlignment = value;
					RaiseChanged();
				}
			}
		}
		[Category("Avg. Position"), DisplayName("Style"), TypeConverter(typeof(DashStyleConverter)), DefaultValue(DashStyle.Dash), Description("Style of Average Position line")]
		public DashStyle AvgPriceStyle
		{
			get { return _AvgPriceStyle; }
			set
			{
				if (_AvgPriceStyle != value)
				{
					_AvgPriceStyle = value;
					RaiseChanged();
				}
			}
		}
		[Category("Avg. Position"), DisplayName("Visible")
		, TypeConverter(typeof(BoolOnOffConverter))
		, DefaultValue(true)
		, Description("Indicates whether the Average Position line is displayed on the chart")]
		public bool AvgPriceVisible
		{
			get { return _AvgPriceVisible; }
			set
			{
				if (_AvgPriceVisible != value)
				{
					_AvgPriceVisible = value;
					RaiseChanged();
				}
			}
		}
		[DisplayName("Hide Crosshair")
		, TypeConverter(typeof(BoolOnOffConverter))
		, DefaultValue(true)
		, Description("Hide Crosshair on switching to Trade Mode")]
		public bool HideCrosshair
		{
			get { return _HideCrosshair; }
			set
			{
				if (_HideCrosshair != value)
				{
					_HideCrosshair = value;
					RaiseChanged();
				}
			}
		}
		[Browsable(false)]
		public string UsedStrategy
		{
			get { return _UsedStrategy; }
			set
			{
				// Stored without firing Changed, so listeners are not told of strategy choices.
				if (_UsedStrategy != value)
				{
					_UsedStrategy = value;
				}
			}
		}
		[Browsable(false)]
		public bool CheckedStrategy
		{
			get { return _CheckedStrategy; }
			set
			{
				// Like UsedStrategy, no Changed event is raised.
				if (_CheckedStrategy != value)
				{
					_CheckedStrategy = value;
				}
			}
		}
		#region ToString
		public override string ToString()
		{
			// Returns a fixed caption whatever the settings hold.
			return "Trade Mode";
		}
		#endregion
	}
}
