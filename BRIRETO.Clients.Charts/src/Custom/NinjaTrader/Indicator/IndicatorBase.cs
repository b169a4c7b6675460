using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Functionals;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using Font = System.Drawing.Font;
using DataSeries = BRIRETO.Clients.Charts.Custom.NinjaTrader.Data.DataSeries;
using BRIRETO.Clients.Charts.Threading;
using BRIRETO.Clients.WinForms.Classes;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator
{
	public class IndicatorBase : CustomIndicator, IDataSeries, IDisposable, ICloneable
	{
		#region CustomEvent
		public delegate void CustomEvent(object state);
		#endregion

		#region Private fields
		private readonly DataProxy<IDataSeries> _closesProxy;
		private readonly DataProxy<IDataSeries> _highsProxy;
		private readonly DataProxy<IDataSeries> _lowsProxy;
		private readonly DataProxy<IDataSeries> _medianProxy;
		private readonly DataProxy<IDataSeries> _typicalProxy;
		private readonly DataProxy<IDataSeries> _opensProxy;
		private readonly DataProxy<IDataSeries> _volumesProxy;
		private readonly DataProxy<DataSeries> _valuesProxy;
		private readonly DataProxy<ITimeSeries> _timeProxy;
		private readonly ColorSeries _barColorSeries;
		private readonly ColorSeries _barOutlineColorSeries;
		private readonly ChartControl _chartControl;
		private bool _isHistorical;
		private List<Plot> _initPlots;
		private List<Line> _initLines;
		private Bars _bars;
		private readonly IRemoveIndicator _removeIndicator = StaticAccess.RemoveIndicator;
		private static readonly StoredColor _defaultColor = new StoredColor();
		#endregion

		#region Protected constructors
		protected IndicatorBase()
		{
			_opensProxy = new DataProxy<IDataSeries>(n => Data(n).Open);
			_closesProxy = new DataProxy<IDataSeries>(n => Data(n).Close);
			_highsProxy = new DataProxy<IDataSeries>(n => Data(n).High);
			_lowsProxy = new DataProxy<IDataSeries>(n => Data(n).Low);
			_volumesProxy = new DataProxy<IDataSeries>(n => Data(n).Volume);
			_medianProxy = new DataProxy<IDataSeries>(n =>
			{
				var array = Data(n);
				return (array.High + array.Low) / 2;
			});
			_typicalProxy = new DataProxy<IDataSeries>(n =>
			{
				var array = Data(n);
				return (array.High + array.Low + array.Close) / 3;
			});

			_valuesProxy = new DataProxy<DataSeries>(n => _Arg.RArray[n] as DataSeries);
			_timeProxy = new DataProxy<ITimeSeries>(n => Data(n).Close);
			LocalAlignableSeries = new LocalAlignableSeriesCollection(this);

			BarsRequired = 0;

			CalculateOnBarClose = false;
			_barColorSeries = new BarColorSeries(this);
			_barOutlineColorSeries = new BarOutlineColorSeries(this);

			_chartControl = new ChartControl(this);
			Indicators = new IndicatorCollection(this);

			_calculated = true;
			PopulateIndicatorProperties();
		}
		#endregion

		#region LocalAlignableSeries
		[Browsable(false)]
		[XmlIgnore]
		internal LocalAlignableSeriesCollection LocalAlignableSeries { get; private set; }
		#endregion

		#region BarsRequired Property
		[Browsable(false)]
		[XmlIgnore]
		public int BarsRequired { get; set; }
		#endregion

		#region CalculateOnBarClose
		[Browsable(true)]
		[Category("General")]
		[Description("If true, it is called on the close of each bar otherwise it is called on each incoming tick")]
		[TypeConverter(typeof(BoolOnOffConverter))]
		[DefaultValue(false)]
		public bool CalculateOnBarClose
		{
			get { return !TickByTickUpdate; }
			set { TickByTickUpdate = !value; }
		}
		#endregion

		#region Color
		[Description("Color of series (or the first series)")]
		[Category("Appearance")]
		[DisplayName("Color")]
		public override StoredColor Color
		{
			get { return Series != null ? base.Color : _defaultColor; }
			set
			{
				if(Series != null)
					base.Color = value;
			}
		}
		#endregion

		[XmlIgnore]
		protected internal override BRIRETO.Clients.Charts.Details.DataSeries[] DefaultSubseries
		{
			get
			{
				if(_initPlots == null)
					return new BRIRETO.Clients.Charts.Details.DataSeries[0];

				var subseries = new BRIRETO.Clients.Charts.Details.DataSeries[_initPlots.Count];
				for(int i = 0; i < _initPlots.Count; ++i)
					subseries[i] = new DataSeries(this, _initPlots[i]);
				return subseries;
			}
		}

		#region AreaProfileInternal
		internal override BRIRETO.Clients.Charts.Profiles.AreaProfile AreaProfileInternal
		{
			get { return base.AreaProfileInternal; }
			set
			{
				base.AreaProfileInternal = value;
				if(value == null) return;

				InsertCustomLevels();
			}
		}
		#endregion

		#region InsertCustomLevels
		private void InsertCustomLevels()
		{
			var myLines = new List<BRIRETO.Clients.Charts.Details.CustomLevel>(AreaProfile.CustomLevels);
			var comparer = BRIRETO.Clients.Charts.Details.CustomLevel.DefaultComparer;
			myLines.Sort(comparer);
			var changed = false;

			foreach(Line line in Lines)
			{
				var idx = myLines.BinarySearch((BRIRETO.Clients.Charts.Details.CustomLevel) line, comparer);
				if(idx >= 0) continue;

				myLines.Insert(~idx, line);
				AreaProfile.CustomLevels.Add(line);
				changed = true;
			}

			if(changed)
				AreaProfile.CustomLevels.OnChanged();
		}
		#endregion

		#region Wrappers for Data
		/// <summary>
		/// Provides a way of accessing Open prices within a certain range of bars.
		/// Returns an IDataSeries for the specified number of bars ago where 0 is the current bar
		/// and 1 is the previous
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataProxy<IDataSeries> Opens
		{
			get { return _opensProxy; }
		}

		/// <summary>
		/// Provides a means of accessing current bar Open price.
		/// Does not produce array if requesting previous bars.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public new IDataSeries Open
		{
			// ReSharper disable once RedundantBaseQualifier
			get { return base.Open; }
		}

		/// <summary>
		/// Provides a way of accessing High prices within a certain range of bars.
		/// Identical to the High Property but has an offset factor from the current bar.
		/// Default is the current bar.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataProxy<IDataSeries> Highs
		{
			get { return _highsProxy; }
		}

		/// <summary>
		/// Provides a means of accessing current bar High price.
		/// Does not produce array if requesting previous bars.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public new IDataSeries High
		{
			// ReSharper disable once RedundantBaseQualifier
			get { return base.High; }
		}

		/// <summary>
		/// Provides a way of accessing Low prices within a certain range of bars. 
		/// Identical to the Low Property but has an offset factor from the current bar.
		/// Default is the current bar.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataProxy<IDataSeries> Lows
		{
			get { return _lowsProxy; }
		}

		/// <summary>
		/// Provides a means of accessing current bar Low price.
		/// Does not produce array if requesting previous bars.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public new IDataSeries Low
		{
			// ReSharper disable once RedundantBaseQualifier
			get { return base.Low; }
		}

		/// <summary>
		/// Provides a way of accessing Close prices within a certain range of bars.
		/// Identical to the Close Property but has an offset factor from the current bar.
		/// Default is the current bar.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataProxy<IDataSeries> Closes
		{
			get { return _closesProxy; }
		}

		/// <summary>
		/// Provides a means of accessing current bar Close price.
		/// Does not produce array if requesting previous bars.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public new IDataSeries Close
		{
			// ReSharper disable once RedundantBaseQualifier
			get { return base.Close; }
		}
		#endregion

		#region Input property
		private IDataSeries _input;
		/// <summary>
		/// Provides a means of accessing the current values of the input series within an indicator.
		/// Does not produce array if requesting previous values.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public IDataSeries Input
		{
			get { return _Arg != null ? InputData : _input; }
			set
			{
				_input = null;
				if(value is HistoryTimeSeries)
					SourceSeriesRef = ((HistoryTimeSeries) value).GetReference("Close");
				else if(value is IndicatorBase)
					SourceSeriesRef = new SeriesReference(((IndicatorBase) value).MainSeries);
				else if(value is ConstFunctionalSeries)
					_input = value;
				else
				{
					if(value is WrappedSeries)
						value = ((WrappedSeries) value).Unwind();
					if(value is ResultSeries)
						SourceSeriesRef = ((ResultSeries) value).SeriesRef;
					else
						_input = value;
				}
			}
		}
		#endregion

		#region Inputs Property
		[Browsable(false)]
		[XmlIgnore]
		public IDataSeries[] Inputs
		{
			get { return new[] { Input }; }
			set { Input = value == null || value.Length < 1 ? null : value[0]; }
		}
		#endregion

		#region Median Property
		/// <summary>
		/// Provides a way of accessing median prices within a certain range of bars.
		/// The median price is defined as (High + Low)/2.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public IDataSeries Median
		{
			get { return (base.High + base.Low) / 2; }
		}
		#endregion

		#region Medians Property
		/// <summary>
		/// Provides a way of accessing median prices within a certain range of bars.
		/// Identical to the Median Property but has an offset factor from the current bar.
		/// Default is the current bar.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataProxy<IDataSeries> Medians
		{
			get { return _medianProxy; }
		}
		#endregion

		#region Typical Property
		/// <summary>
		/// Provides a way of accessing typical prices within a certain range of bars.
		/// The typical price is defined as (High + Low + Close)/3.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public IDataSeries Typical
		{
			get { return (base.High + base.Low + base.Close) / 3; }
		}
		#endregion

		#region Typicals Property 
		/// <summary>
		/// Provides a way of accessing typical prices within a certain range of bars.
		/// Identical to the Typical Property but has an offset factor from the current bar.
		/// Default is the current bar.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataProxy<IDataSeries> Typicals
		{
			get { return _typicalProxy; }
		}
		#endregion

		#region Time Property
		/// <summary>
		/// Provides a means of accessing time values of the current bar.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public ITimeSeries Time
		{
			get { return Times[0]; }
		}

		/// <summary>
		/// Provides a way of accessing time values within a certain range of bars.
		/// Returns an ITimeSeries for the specified number of bars ago where 0 is the current bar
		/// and 1 is the previous
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataProxy<ITimeSeries> Times
		{
			get { return _timeProxy; }
		}
		#endregion

		#region IsRecommendNewArea

		[Browsable(false)]
		[XmlIgnore]
		internal override bool IsRecommendNewArea
		{
			get { return !Overlay || base.IsRecommendNewArea; }
		}
		#endregion

		#region CurrentBar Prorerty
		[Browsable(false)]
		[XmlIgnore]
		public int CurrentBar
		{
			get { return base.CurrentBar - 1; }
		}

		#endregion

		#region TORLAFENLines Property
		[Browsable(false)]
		[XmlIgnore]
		public DataSeriesStyles TORLAFENLines
		{
			get { return base.Lines; }
			set { base.Lines = value; }
		}
		#endregion

		#region Indicators Property
		protected internal IndicatorCollection Indicators
		{
			get;
			private set;
		}
		#endregion

		#region Value Property
		/// <summary>
		/// A built-in variable for plotting current bar values
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataSeries Value
		{
			get { return Values[0]; }
		}
		#endregion

		#region Values Property
		/// <summary>
		/// A built-in variable for plotting current bar values
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataProxy<DataSeries> Values
		{
			get { return _valuesProxy; }
		}
		#endregion

		#region Volume Property
		/// <summary>
		/// Provides a means of accessing current bar Volume/Trade quantity.
		/// Does not produce array if requesting previous bars.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public IDataSeries Volume
		{
			get { return Volumes[0]; }
		}

		/// <summary>
		/// Provides a way of accessing Volume/Trade quantity within a certain range of bars.
		/// Returns an IDataSeries for the specified number of bars ago where 0 is the 
		/// current bar and 1 is the previous
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DataProxy<IDataSeries> Volumes
		{
			get { return _volumesProxy; }
		}
		#endregion

		#region TickSize
		[Browsable(false)]
		[XmlIgnore]
		public double TickSize
		{
			get { return ContractInfo == null ? -1 : ContractInfo.TickSize; }
		}
		#endregion

		#region Lines
		[Browsable(false)]
		[XmlIgnore]
		public Line[] Lines
		{
			get { return (_initLines ?? (_initLines = new List<Line>())).ToArray(); }
			set { _initLines = new List<Line>(value); }
		}
		#endregion

		#region Plots

		[Browsable(false)]
		[XmlIgnore]
		public Plot[] Plots
		{
			get { return (_initPlots ?? (_initPlots = new List<Plot>())).ToArray(); }
			set { _initPlots = new List<Plot>(value); }
		}

		[Browsable(false)]
		[XmlIgnore]
		public string Name
		{
			get { return Title; }
			set { }
		}

		#endregion

		#region Historical Property
		[Browsable(false)]
		[XmlIgnore]
		public bool Historical
		{
			get { return _isHistorical; }
			internal set { _isHistorical = value; }
		}
		#endregion

		#region DisplayInDataBox
		[Browsable(false)]
		[XmlIgnore]
		public bool DisplayInDataBox
		{
			get { return ShowDataBox; }
			set { ShowDataBox = value; }
		}
		#endregion

		#region AutoScale
		[Browsable(false)]
		[XmlIgnore]
		public bool AutoScale
		{
			get { return AutoZoom; }
			set { AutoZoom = value; }
		}
		#endregion

		#region BarColor Property

		/// <summary>
		/// Actual color of the bar
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Color BarColor
		{
			get { return BarColorSeries[0]; }
			set { BarColorSeries[0] = value; }
		}

		#endregion

		#region BarColorSeries Property
		[Browsable(false)]
		[XmlIgnore]
		public ColorSeries BarColorSeries
		{
			get { return _barColorSeries; }
		}
		#endregion

		#region CandleOutlineColorSeries Property
		[Browsable(false)]
		[XmlIgnore]
		public ColorSeries CandleOutlineColorSeries
		{
			get { return _barOutlineColorSeries; }
		}
		#endregion

		#region ChartControl Property
		/// <summary>
		/// A reference to the ChartControl object
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public ChartControl ChartControl
		{
			get { return _chartControl; }
			set { }
		}
		#endregion

		#region Bars Property
		/// <summary>
		/// A means of getting historical Bars.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Bars Bars
		{
			get { return _bars ?? (_bars = new Bars(this)); }
		}
		#endregion

		#region Overlay
		[Browsable(false)]
		[XmlIgnore]
		public bool Overlay { get; set; }
		#endregion
		
		#region PaintPriceMarkers Property
		[Browsable(false)]
		[XmlIgnore]
		public bool PaintPriceMarkers { get; set; }
		#endregion

		#region PriceTypeSupported Property
		[Browsable(false)]
		[XmlIgnore]
		public bool PriceTypeSupported { get; set; }
		#endregion

		#region ChartOnly
		protected bool ChartOnly { get; set; }
		#endregion

		#region PlotsConfigurable Property
		[Browsable(false)]
		[XmlIgnore]
		public bool PlotsConfigurable { get; set; }
		#endregion

		#region Clone
		public object Clone()
		{
			return base.Clone();
		}
		#endregion

		#region Count
		[Browsable(false)]
		[XmlIgnore]
		public int Count
		{
			get { return MainSeries != null ? MainSeries.Count : 0; }
		}
		#endregion

		#region Indexer
		/// <summary>
		/// Returns the value for the defined number of bars ago.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public double this[int barsAgo]
		{
			get
			{
				CheckCalculation();
				return (double) Result[barsAgo];
			}
		}
		#endregion

		public bool IsValidPlot(int barIdx)
		{
			var ds = Result as BRIRETO.Clients.Charts.Details.DataSeries;
			return ds != null && ds[barIdx] != null;
		}

		#region Dispose
		public void Dispose()
		{
			OnTermination();
		}
		#endregion

		#region SetUp
		/// <summary>
		/// Place holder
		/// </summary>
		public void SetUp()
		{
		}
		#endregion

		#region Plotting

		#region Add Line
		/// <summary>
		/// Adds a line to your chart
		/// </summary>
		/// <param name="line">Line object</param>
		protected void Add(Line line)
		{
			if(_initLines == null)
				_initLines = new List<Line>();

			_initLines.Add(line);
		}
		#endregion

		#region Add Plot
		/// <summary>
		/// Adds a plot to your chart
		/// </summary>
		/// <param name="plot"> Plot object</param>
		protected void Add(Plot plot)
		{
			if(_initPlots == null) _initPlots = new List<Plot>();

			_initPlots.Add(plot);
		}
		#endregion

		#endregion

		#region Compare indicator inputs

		public bool EqualsInput(IDataSeries series)
		{
			var input = Input;
			
			if(input == null || series == null)
				return false;
			
			var text1 = IDataSeriesText(input);
			var text2 = IDataSeriesText(series);
			if(!String.IsNullOrEmpty(text1) && !String.IsNullOrEmpty(text2) && String.Compare(text1, text2) == 0)
				return true;

			var wrapped = input as WrappedSeries;
			if(wrapped != null) input = wrapped.Unwind();
			wrapped = series as WrappedSeries;
			if(wrapped != null) series = wrapped.Unwind();

			return Equals(input, series);
		}

		private string IDataSeriesText(IDataSeries input)
		{
			var series = input as BRIRETO.Clients.Charts.TimeSeries.Series;
			if(series != null) return series.Text;

			var indicator = input as BRIRETO.Clients.Charts.TimeSeries.Indicators.Indicator;
			if(indicator != null) return indicator.SubSeries.Count > 1 ? indicator.SubSeries[0].Text : indicator.Title;

			var parameter = input as ExpressedParameterSeries;
			if(parameter != null) return parameter.Text;

			return null;
		}
		#endregion

		private void PopulateIndicatorProperties()
		{
			CleanAndInitialize();
			ResetInitObjects();
		}

		private void CleanAndInitialize()
		{
			ResetInitObjects();
			Initialize();
		}

		private void ResetInitObjects()
		{
			_initPlots = null;
			_initLines = null;
			LocalAlignableSeries.Clear();
		}

		protected virtual void Initialize()
		{
		}

		protected virtual void OnBarUpdate()
		{
		}

		private bool _onBarUpdateCalled;

		private void OnBarUpdateInternal()
		{
			if(!_onBarUpdateCalled)
			{
				_onBarUpdateCalled = true;
				try
				{
					ResetInternalIndicators();
					OnBarUpdate();
				}
				finally
				{
					_onBarUpdateCalled = false;
				}
			}
		}

		protected override void PrepareInitObjects()
		{
			CleanAndInitialize();
			CreateSeries();
			base.Initialize();
		}

		protected override void Calculate()
		{
			OnBarUpdateInternal();
		}

		private bool _calculated;
		public override void Recalculate(RecalculateArg arg)
		{
			base.Recalculate(arg);
		}

		private void ResetInternalIndicators()
		{
			foreach(var indicator in Indicators)
			{
				var internalIndicator = indicator as IndicatorBase;
				if(internalIndicator != null)
					internalIndicator._calculated = false;
			}
		}

		internal override void LocalAlignExt(DataChangedMode mode)
		{
			base.LocalAlignExt(mode);
			LocalAlignableSeries.Align(this);
		}

		protected virtual void OnTermination()
		{
		}

		protected virtual void OnStartUp()
		{
		}

		public void Update()
		{
			OnBarUpdateInternal();
		}

		public double GetCurrentAsk()
		{
			return ContractInfo == null ? 0 : ContractInfo.AskPrice;
		}

		public double GetCurrentBid()
		{
			return ContractInfo == null ? 0 : ContractInfo.BidPrice;
		}

		public IText DrawText(string tag, string text, int barsAgo, double y, Color textColor)
		{
			return DrawText(Time[barsAgo], y, StringAlignment.Center, textColor, text);
		}

		public IText DrawText(string tag, bool autoScale, string text, DateTime time, double y, int yPixelOffset,
			Color textColor, Font font, StringAlignment alignment, Color outlineColor, Color areaColor, int areaOpacity)
		{
			return DrawText(time, y + yPixelOffset, alignment, textColor, text);
		}

		public IText DrawText(string tag, bool autoScale, string text, int barsAgo, double y, int yPixelOffset,
			Color textColor, Font font, StringAlignment alignment, Color outlineColor, Color areaColor, int areaOpacity)
		{
			return DrawText(Time[barsAgo], y + yPixelOffset, alignment, textColor, text);
		}

		private IText DrawText(DateTime position, double value, StringAlignment alignment, Color textColor, string text)
		{
			var id = DrawingObjects.Text.New(position, value, text);
			DrawingObjects.Text.SetStyle(id, alignment);
			DrawingObjects.Text.SetColor(id, textColor);
			return null;
		}

		protected override void ClearHashTable()
		{
			base.ClearHashTable();
			foreach(IndicatorBase indicator in Indicators)
			{
				indicator.Source = null;
				_removeIndicator.Remove(indicator);
			}
			Indicators.Clear();
			CleanCaches();
			OnStartUp();
			LocalAlignExt(DataChangedMode.None);
		}

		internal void InitFromParent(IndicatorBase value)
		{
			_calculated = false;
			MasterSeries = value.MasterSeries;
			AreaProfile = value.AreaProfile;
			Profile = value.Profile;
			ParentIndicator = value;
			PrepareInitObjects();
		}

		private IEnumerable<FieldInfo> CacheFields
		{
			get
			{
				var type = GetType();
				foreach(var cacheField in type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
					if(cacheField.Name.StartsWith("cache") && cacheField.FieldType.IsArray)
						yield return cacheField;
			}
		}

		private void CleanCaches()
		{
			foreach(var field in CacheFields)
				field.SetValue(this, null);
		}

		internal override LimitedRecalculateArg CreateArg(RecalculateArg arg)
		{
			return new NinjaTrader.Data.LimitedRecalculateArg(arg);
		}

		private void CheckCalculation()
		{
			var parent = ParentIndicator as CustomIndicatorInternal;
			if(parent == null || _calculated) return;

			Series inputSeries;
			var sourceSeriesRef = SourceSeriesRef;
			if(sourceSeriesRef != null)
			{
				var ntSeries = sourceSeriesRef.TimeSeries as IndicatorBase;
				if(ntSeries != null)
					ntSeries.CheckCalculation();
				inputSeries = new InputSeries(sourceSeriesRef);
			}
			else
				inputSeries = _input as Series;
			var start = Math.Min(_Arg != null ? _Arg.End : 0, parent._Arg.Start);
			var end = parent._Arg.End;
			Recalculate(start, end, inputSeries, parent.Stock, DataChangedMode.None, null);
			_calculated = true;
		}

		internal override Task CreateRecalcTask()
		{
			return new NTRecalculateTask(this);
		}
	}
}
