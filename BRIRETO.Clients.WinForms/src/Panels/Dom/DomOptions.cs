using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Colors;
using BRIRETO.WinForms.Classes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Controls;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using Global = BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Panels.Dom
{
	/// <summary>
	/// Settings of particular DOM
	/// </summary>
	[XmlSerializableAttribute]
	public class DomOptions : ICloneable
	{
		#region Common DOM Data
		public DateTime CreationTime = DateTime.MinValue;
		public DateTime ExpirationDate = DateTime.MaxValue;
	
		[System.ComponentModel.DefaultValue(true)] [CommonOption]
		public bool OrderStats = true;
		[System.ComponentModel.DefaultValue(true)] [CommonOption]
		public bool PosPrice = true;
		[System.ComponentModel.DefaultValue(true)] [CommonOption]
		public bool ShowHint = true;
		[System.ComponentModel.DefaultValue(true)] [CommonOption]
		public bool ShowLastVolume = true;

		[System.ComponentModel.DefaultValue(false)]
		public bool OptionsVisible = false;
		[System.ComponentModel.DefaultValue(false)]
		public bool FlagsVisible = false;
		[System.ComponentModel.DefaultValue(false)]
		public bool StopsVisible = false;
		[System.ComponentModel.DefaultValue(false)]
		public bool BracketsVisible = false;
		[System.ComponentModel.DefaultValue(true)]
		[CommonOption]
		public bool CancelWOonExitAll=true;
		[System.ComponentModel.DefaultValue(true)]
		[CommonOption]
		public bool CancelWOonReverse=true;

		/// <summary>  
		/// Shows if DOM will add subtotals row each 5 values 
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[CommonOption]
		public bool AutoSum=false;
		/// <summary>  
		/// Shows if DOM will add sum of current open position P/L
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[CommonOption]
		public bool OpenPnL = false;
		/// <summary>
		/// Shows if DOM will add currency convertion P&L row
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[CommonOption]
		public bool CurrencyPnL = false;
		/// <summary>
		/// Shows if DOM will use STPxLMT orders insted of STP orders
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool STPLMT = false;
		/// <summary>
		/// Point factor for Limit order of STPLMT order
		/// </summary>
		[System.ComponentModel.DefaultValue(0.0)]
		public double STPLMTFactor = 0;
		[System.ComponentModel.DefaultValue(true)]
		[CommonOption]
		public bool AllowLimitAboveMkt = true;
		/// <summary>
		/// Shows if DOM will keep price line centered after each operation
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[CommonOption]
		public bool AutoCenterPrice = false;

		public DateTime OrderCancelRelatedTime = MaxEnd;  
		public DateTime OrderReleaseRelatedTime = MinStart;
		[System.ComponentModel.DefaultValue(false)]
		public bool ShowCumLastVol = false;
        /// <summary>
        /// string  value describes  Account  that is loaded into DOM at start
        /// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string StartupAccount=String.Empty;
        /// <summary>
        /// string  value describes  instrument that is loaded into DOM at start
        /// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string StartupContract=String.Empty;
		[System.ComponentModel.DefaultValue("")]
        public string StartupBaseContract = String.Empty;
        /// <summary>
        /// Represents how bracket's prices  to calculate 
        /// </summary>
        [System.ComponentModel.DefaultValue(BracketPriceType.FactorInPoints)]
		public BracketPriceType STPLMTPriceType=BracketPriceType.FactorInPoints;
		/// <summary>
		/// Point factor for lines calculation
		/// </summary>
		[System.ComponentModel.DefaultValue(0.0)]
		public double BreakevenFactor = 0;
		/// <summary>
		/// Represents how bracket's prices  to calculate 
		/// </summary>
		[System.ComponentModel.DefaultValue(BracketPriceType.FactorInPoints)]
		public BracketPriceType BreakevenType=BracketPriceType.FactorInPoints;
		/// <summary>
		/// Shows if DOM will show breakeven Lines for DOM
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[CommonOption]
		public bool ShowBreakeven = false;
		[System.ComponentModel.DefaultValue(false)]
		[CommonOption]
		public bool SwitchPriceClickButtons = false;
		/// <summary>
		/// Shows if DOM will show time of position origin
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[CommonOption]
		public bool ShowPositionTime = false;
		/// <summary>
		/// Setting represent what  price will be on buttons of market sell and buy - bid/ask/last/mid.
		/// <see cref="BuySellButtonsShowStyle"/>
		/// </summary>
		[System.ComponentModel.DefaultValue(BuySellButtonsShowStyle.Mkt)]
		[CommonOption]
		public BuySellButtonsShowStyle BuySellButtonsShowStyle = BuySellButtonsShowStyle.Mkt;

		/// <summary>
		/// Order flags that will set this DOM as default at placing orders via DOM
		/// </summary>
		[System.ComponentModel.DefaultValue(OrderFlags.None)]
		public OrderFlags Flags = OrderFlags.None;
		public Rectangle Bounds = new Rectangle();

		#endregion

		#region User  DOM Data
		/// <summary>
		/// Parameters of the strategy that will be loaded when program restart
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
        public bool CheckedStrategy = false;

		/// <summary>
		/// List of  bracket data for Buy strategy - bracket's  targets and stops with its prices and units
		/// </summary>
		public BracketOption BuyBracket = new BracketOption(BracketLegs.None, 1, 1, BracketPriceType.FactorInPoints);
		/// <summary>
		/// List of  bracket data for Sell strategy - bracket's  targets and stops with its prices and units
		/// </summary>
        public BracketOption SellBracket = new BracketOption(BracketLegs.None, 1, 1, BracketPriceType.FactorInPoints);
		/// <summary>
		/// Name of the strategy that is currently used
		/// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string UsedStrategy = string.Empty;
		/// <summary>
		/// Shows if DOM has MIT orders allowed from DOM
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool MIT = false;
		/// <summary>
		/// Shows if DOM has VBS orders allowed from DOM
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool VBS = false;
		[System.ComponentModel.DefaultValue(300)]
		public int VBSVolume = 300;
		/// <summary>
		/// Shows if DOM has TRAIL orders allowed from DOM
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool TrailingStop = false;

		[System.ComponentModel.DefaultValue(1)]
		public int DripQty = 1;

		/// <summary>
		/// Trailing stop price delta
		/// </summary>
		[System.ComponentModel.DefaultValue(0.0)]
		public double TrailingStopDelta = 0;
		/// <summary>
		/// Shows if DOM has ICEBERG orders allowed from DOM
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool Iceberg = false;
		/// <summary>
		/// Work mode of the P/L column. Visibility of the column
		/// </summary>
		[System.ComponentModel.DefaultValue(PnLShowMode.Currency)]
		[CommonOption]
		public PnLShowMode PnLShowMode = PnLShowMode.Currency;
		/// <summary>
		/// Shows if DOM has P/L column
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[CommonOption]
		public bool ShowPnLColumn = false;
		/// <summary>
		/// DOM font used in all the ladder
		/// </summary>
		[CommonOption]
		public	UIStoredFont GridFont = new UIStoredFont("Microsoft Sans Serif", 8);
		/// <summary>
		/// DOM font used in ladder column P&L and numbers of buy>/sell (ladder instrument names)
		/// </summary>
		[CommonOption]
		public UIStoredFont LadderFont = new UIStoredFont("Microsoft Sans Serif", 8);
		/// <summary>
		/// DOM data and element colors
		/// </summary>
		[CommonOption]
		public DOMColors Colors = new DOMColors();
		/// <summary>
		/// Mode of the  STP orders placement
		/// </summary>
		[System.ComponentModel.DefaultValue(ScaleStrategy.ScaleMode.Nearest)][CommonOption]
		public ScaleStrategy.ScaleMode ScaleOut_Stop = ScaleStrategy.ScaleMode.Nearest;
		/// <summary>
		/// Mode of the LMT orders placement
		/// </summary>
		[System.ComponentModel.DefaultValue(ScaleStrategy.ScaleMode.Nearest)][CommonOption]
		public ScaleStrategy.ScaleMode ScaleOut_Limit = ScaleStrategy.ScaleMode.Nearest;
        /// <summary>
		/// Mode of the  STP orders placement
		/// </summary>
		[System.ComponentModel.DefaultValue(ScaleStrategy.ScaleMode.Nearest)][CommonOption]
		public ScaleStrategy.ScaleMode ScaleIn_Stop = ScaleStrategy.ScaleMode.Nearest;
		/// <summary>
		/// Mode of the LMT orders placement
		/// </summary>
		[System.ComponentModel.DefaultValue(ScaleStrategy.ScaleMode.Nearest)][CommonOption]
		public ScaleStrategy.ScaleMode ScaleIn_Limit = ScaleStrategy.ScaleMode.Nearest;
		/// <summary>
		/// Shows if DOM has Scale Out allowed from DOM
		/// </summary>
		[System.ComponentModel.DefaultValue(false)][CommonOption]
		public bool ScaleOut = false;
		/// <summary>
		/// Shows if DOM has Scale In allowed from DOM
		/// </summary>
		[System.ComponentModel.DefaultValue(false)][CommonOption]
		public bool ScaleIn = false;
		/// <summary>
		/// Histogram visibility
		/// </summary>
		[System.ComponentModel.DefaultValue(true)][CommonOption]
		public bool ShowHistogram = true;
		[System.ComponentModel.DefaultValue(false)][CommonOption]
		public bool AllowShowBidAskHistogram = false;
		/// <summary>
		/// Volume histogram visibility
		/// </summary>
		[System.ComponentModel.DefaultValue(true)][CommonOption]
		public bool AllowShowVolumeHistogram = true;
        [System.ComponentModel.DefaultValue(true)][CommonOption]
        public bool ShowVolumeHistogramNumbers = true;
		[System.ComponentModel.DefaultValue(false)][CommonOption]
		public bool HighlightLastPrice = false;
		[System.ComponentModel.DefaultValue(false)][CommonOption]
		public bool HistogramReflect = false;
		[System.ComponentModel.DefaultValue(false)][CommonOption]
		public bool ShowTotalHistogram = false;

		[XmlIgnore]
		public bool ShowVolumeHistogram => ShowHistogram && AllowShowVolumeHistogram;

		[XmlIgnore]
		public bool ShowBidAskHistogram => ShowHistogram && AllowShowBidAskHistogram;

		/// <summary>
		/// Volume histogram color
		/// </summary>
		[CommonOption]
		public UIStoredColor VolumeHistogramColor = new UIStoredColor(Color.Blue);
		/// <summary>
		/// Volume histogram text color
		/// </summary>
		[CommonOption]
		public UIStoredColor VolumeHistogramTextColor= new UIStoredColor(Color.White);
		/// <summary>
		/// Volume histogram background color
		/// </summary>
        [CommonOption]
        public UIStoredColor VolumeHistogramBackgroundColor = new UIStoredColor(Color.Black);
		/// <summary>
		/// Histogram align (left or right) in the ladder
		/// </summary>
		[System.ComponentModel.DefaultValue(HistogramPosition.Right)][CommonOption]
		public HistogramPosition HistogramPosition = HistogramPosition.Right;
		/// <summary>
		/// Type of XXX order
		/// </summary>
		[System.ComponentModel.DefaultValue(OrderType.Limit)]
		public OrderType XxxType = OrderType.Limit;
		/// <summary>
		/// Stop Buy Factor for XXX order
		/// </summary>
		[System.ComponentModel.DefaultValue(1.5)]
		public double XxxBuyFactor = 1.5;
		/// <summary>
		/// Stop Sell factor for XXX order
		/// </summary>
		[System.ComponentModel.DefaultValue(1.5)]
		public double XxxSellFactor = 1.5;
		/// <summary>
		/// Visibility of the XXX order panel
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool XxxShow = false;
	    /// <summary>
		/// Ignoring XXX buttons until user turn in by himself
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool XxxEnable = false;

		public bool OrderReleaseCancelTimesEnabled => !XxxEnable;
		
		/// <summary>
		/// Target Profit factor for XXX order
		/// </summary>
		[System.ComponentModel.DefaultValue(1.0)]
		public double XxxTargetProfit = 1;
		/// <summary>
		/// Target Loss factor for XXX order
		/// </summary>
		[System.ComponentModel.DefaultValue(1.0)]
		public double XxxTargetStopLoss = 1;
		/// <summary>
		/// Represents how bracket's prices to calculate 
		/// </summary>
		[System.ComponentModel.DefaultValue(BracketPriceType.FactorInPoints)]
		public BracketPriceType XxxPriceType= BracketPriceType.FactorInPoints;
		/// <summary>
		/// Stop Limit Factor for XXX order
		/// </summary>
		[System.ComponentModel.DefaultValue(0.0)]
		public double XxxStopLimitFactor = 0;

		public bool XxxReleaseTimeEnabled;

		public DateTime XxxCancelRelatedTime = MaxEnd;
		public DateTime XxxReleaseRelatedTime = MinStart;
		
		/// <summary>
        /// Shows if DOM has  price alert allowed
        /// </summary>
		[System.ComponentModel.DefaultValue(true)]
        [CommonOption]
        public bool PriceAlertEnable = true;

		/// <summary>
		/// Values  of the prepared quantities
		/// </summary>
		public int[] NumPadNumbers = { 1, 2, 3, 4, 5, 10, 15, 20, 50 };
		/// <summary>
		/// Time of the latest quantity of position at DOM
		/// </summary>
		[System.ComponentModel.DefaultValue(-1)] public int LaunchPosition = -1;
		/// <summary>
		/// Quantity of DOM element at the moment of application closing
		/// </summary>
		[System.ComponentModel.DefaultValue(-1)] public int CurrentQuantity = -1;
		/// <summary>
		/// Quantity of the scale element at the moment of application closing
		/// </summary>
		[System.ComponentModel.DefaultValue(-1)] public int CurrentScaleQuantity = -1;

		[System.ComponentModel.DefaultValue(false)]
		[CommonOption]
		public bool HotQtyEntry = false;

		[System.ComponentModel.DefaultValue(OSOGroupingMethod.SingleOCO)] public OSOGroupingMethod OSOGroupingMethod = OSOGroupingMethod.SingleOCO;

		public object Clone()
		{
			DomOptions res = (DomOptions)this.MemberwiseClone();
			res.GridFont = this.GridFont.Clone();
			res.LadderFont = this.LadderFont.Clone();
			res.Colors = this.Colors.Clone();
			res.StartupAccount = StartupAccount;
			res.StartupContract = StartupContract;
			res.StartupBaseContract = StartupBaseContract;
			return res;
		}

		private static DateTime MinStart => System.Windows.Forms.DateTimePicker.MinimumDateTime;

		private static DateTime MaxEnd => System.Windows.Forms.DateTimePicker.MaximumDateTime;

		public void FillCommonOptions(DomOptions fromOptions)
		{
			System.Reflection.FieldInfo[] fInfo = typeof(DomOptions).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			foreach (System.Reflection.FieldInfo info in fInfo)
			{
				object[] attrs = info.GetCustomAttributes(typeof(CommonOption), false);
				if (attrs.Length > 0)
				{
					Type t = info.FieldType;
					object fromValue = info.GetValue(fromOptions);
					if (!t.IsValueType && t != typeof(string))
					{
						System.Reflection.MethodInfo cloneMethod = info.FieldType.GetMethod("Clone");
						if (cloneMethod != null)
						{
							fromValue = cloneMethod.Invoke(fromValue, null);
						}
					}
					info.SetValue(this, fromValue);
				}
			}
		}

        private const string ChartsPrefix = "Chart_";

        public static DomOptions Get(string symbol, bool chart)
		{
			return Get(symbol, chart, DateTime.MaxValue);
		}

		public static DomOptions Get(string symbol, bool chart, DateTime expDate)
		{
            DomOptions res = UIGlobal.Storage.Get<DomOptions>((chart ? ChartsPrefix : "") + symbol, expDate.ToUniversalTime());

			if (res.ExpirationDate > DateTime.Now && res.StartupContract == string.Empty)
				res = GetBase(symbol, chart);

			if (res.StartupContract == string.Empty)
			{
				res = UIGlobal.Storage.Get<DomOptions>((!chart ? ChartsPrefix : "") + symbol, expDate.ToUniversalTime());
				if (res.StartupContract == string.Empty)
					res = GetBase(symbol, !chart);
				if (res.StartupContract != string.Empty && !chart)//For exception if one of DOM panels was saved  before  application closing
				{
					// init visible elements of options window to default values
					res.FlagsVisible = Global.Global.GlobalConfig.DefaultDomOptions.FlagsVisible;
					res.BracketsVisible = Global.Global.GlobalConfig.DefaultDomOptions.BracketsVisible;
					res.OptionsVisible = Global.Global.GlobalConfig.DefaultDomOptions.OptionsVisible;
					res.StopsVisible = Global.Global.GlobalConfig.DefaultDomOptions.StopsVisible;
				}
			}

			if (res.StartupContract == string.Empty)
			{                
				res = (DomOptions)(Global.Global.GlobalConfig.DefaultDomOptions.Clone());
				res.StartupContract = symbol;
			}
			else
			{
				res = (DomOptions)res.Clone();
			}

			if (res.StartupContract != string.Empty)
			{
				res.StartupContract = symbol;
				Set(res, chart);
			}
            
			if (res.CreationTime != DateTime.MinValue && Global.Global.GlobalConfig.NewDomOptions != null && res.CreationTime < Global.Global.GlobalConfig.NewDomOptions.CreationTime)
				res.FillCommonOptions(Global.Global.GlobalConfig.NewDomOptions);
			else
				res.CreationTime = System.DateTime.Now;

			return res;
		}

        private static DomOptions GetBase(string symbol, bool isChart)
        {
            return UIGlobal.Storage.Get<DomOptions>(GetBaseKey(symbol, isChart));
        }

		public static void Set(DomOptions options, bool isChart)
		{
            UIGlobal.Storage.Set<DomOptions>((isChart ? ChartsPrefix : "") + options.StartupContract, (DomOptions)(options.Clone()), options.ExpirationDate.ToUniversalTime());
            DomOptions clearOptions = (DomOptions)options.Clone();
            clearOptions.CreationTime = DateTime.MinValue; // Для BaseXXXX всегда выращивать пересоздавать параметры без учета даты создания.
            UIGlobal.Storage.Set<DomOptions>(GetBaseKey(options.StartupContract, isChart), clearOptions);
		}

        private static string GetBaseKey(string symbol, bool isChart)
        {
            return "Base_" + (isChart ? ChartsPrefix : "") + BRIRETO.Clients.WinForms.Classes.GetBaseNameFromSymbol.Get(symbol);
        }

		public static bool CheckExpired(DomOptions domOptions, string name)
		{
			if(name.StartsWith("Base_"))
			{
				if(name.StartsWith("Base_O") || name.StartsWith("Base_Chart_O"))
				{
					if (name.IndexOf(" P", 0) > -1 || name.IndexOf(" C", 0) > -1)
					{
						return true;
					}
				}
				return false;
			}
			if (domOptions.ExpirationDate != DateTime.MaxValue)
				return (domOptions.ExpirationDate < DateTime.Today.AddDays(-7));
			return true;
		}

		public static DateTime GetOrderCancelTime(DomOptions options)
		{
			var maxTime = MaxEnd;
			if (options == null || options.OrderCancelRelatedTime == maxTime) return maxTime;
			var cancelDate = options.OrderCancelRelatedTime.Date;
			var releaseDate = options.OrderReleaseRelatedTime.Date;
			var minTime = MinStart;
			if (releaseDate != minTime && cancelDate < releaseDate) cancelDate = releaseDate;
			return cancelDate.Add(options.OrderCancelRelatedTime.TimeOfDay);
		}
		#endregion
    }
}
