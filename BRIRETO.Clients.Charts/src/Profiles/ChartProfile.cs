using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;
/*
 * Keeps every display setting of one chart, plus the tree of areas and series that the chart
 * draws, and turns each setting change into a notification for the view. Most setters store the
 * value and call RaiseRefresh, which fires RefreshRequired. Data box setters fire
 * DataBoxStyleChanged instead, and NumberOfBars and AllowSelection also fire PropertyChanged.
 * Series, sources, indicators and drawings are not stored here: the enumerating properties walk
 * Areas and each area's SeriesList on every call, so MasterSeries is simply the first
 * HistoryTimeSeries found in area order. Changes to the time zone, the histogram switch and open
 * times are also pushed into the source series, and Clone and Default produce independent copies
 * by writing the profile to XML text and reading it back.
 */
namespace BRIRETO.Clients.Charts.Profiles
{
    using BRIRETO.Clients.Charts.Alerts;
    using BRIRETO.Clients.Charts.Composition;
    using BRIRETO.Clients.Charts.Converters;
    using BRIRETO.Clients.Charts.Custom.Colors;
    using BRIRETO.Clients.Charts.Custom.Utils;
    using BRIRETO.Clients.Charts.Details;
    using BRIRETO.Clients.Charts.Details.Lines;
    using BRIRETO.Clients.Charts.TimeSeries;
    using BRIRETO.Clients.Charts.TimeSeries.Indicators;
    using BRIRETO.Clients.Charts.Utils;
    using BRIRETO.Clients.WinForms.Classes.Global;
    using BRIRETO.Utils;
    using BRIRETO.WinForms.Classes;
    using BRIRETO.WinForms.Storage;
    using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
    using LicenseManager = BRIRETO.Clients.Charts.Custom.Utils.LicenseManager;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;

    /// <summary>
    /// Signature of AreaAdded and AreaRemoved; handlers receive the area that was added or removed.
    /// </summary>
    public delegate void AreaEvent(AreaProfile areaProfile);

    /// <summary>
    /// Deriving from MarshalByRefObject lets an instance be used across application domain
    /// boundaries by reference instead of being copied; INotifyPropertyChanged is raised only
    /// through RaiseRefresh(string).
    /// </summary>
    public class ChartProfile : MarshalByRefObject, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Creates the area collection with this profile as its owner and reads the series factory
        /// once; EnsureMasterSeries uses the factory captured here even if StaticAccess changes
        /// later. A new profile starts with no areas and no series.
        /// </summary>
        public ChartProfile()
        {
            _areas = new AreaCollection(this);
            _createHistoryTimeSeries = StaticAccess.CreateHistoryTimeSeries;
        }

        /// <summary>
        /// Lower bound enforced by the NumberOfBars setter; smaller requests are raised to this
        /// value.
        /// </summary>
        internal const int MinimumNumberOfBars = 10;

        private readonly ICreateHistoryTimeSeries _createHistoryTimeSeries;

        private int _timeInterval;
        private bool _startSessionAligned;
        /// <summary>
        /// Starts at zero, below MinimumNumberOfBars, because the clamp is applied only when
        /// something assigns NumberOfBars.
        /// </summary>
        private int _numberOfBars;
        private bool _bidAskVisible;
        private bool _globalCrosshair;
        private ContextAxisY _SecondaryContextAxisY;
        private bool _Offset;
        private bool _HistogramVisible;
        private bool _ShowHighLine;
        private bool _ShowLowLine;
        private AreaProfile _SelectedArea;

        [Browsable(false)]
        internal Custom.Strategy.BackTestMode BackTestMode;

        private readonly StoredColor _backGradientEndColor = Color.White;
        /// <summary>
        /// int.MaxValue means no conversion: ApplyTimeZone and TryApplyTimeZone return the input
        /// untouched for it. Any other value is a whole number of hours added to UTC.
        /// </summary>
        private int _timeZone = int.MaxValue;
        private bool _keepBarSize = true;
        private bool _showLastPriceLine = true;
        private StoredColor _priceIsUp = Color.LightGreen;
        private StoredColor _priceIsDown = Color.Red;
        private StoredColor _askColor = Color.Silver;
        private bool _showCountdownTimer = true;
        private bool _allowSelection = true;
        private StoredColor _backColor = Color.White;
        private StoredColor _DataBoxBackColor = Color.Transparent;
        private StoredFont _DataBoxFont = new StoredFont();
        private bool _DataBoxShowOHLC = true;
        private bool _DataBoxVisible = true;
        private int _DataBoxColumns = 2;
        private int _AdditionalFractionalDigits = 1;
        /// <summary>
        /// Backing field of Grid; the Grid* properties read and write its members directly, so
        /// assigning a new GridSettings replaces all of them at once.
        /// </summary>
        public GridSettings _Grid = new GridSettings();
        private StoredColor _SelectionColor = Color.Gray;
        private ContextAxisY _ShowPrimaryAxis = ContextAxisY.Values;
        private bool _SnapLines = true;
        private bool _AutoScroll = true;
        private CrosshairOnMouse _CrosshairOnMouse = CrosshairOnMouse.Mouse;
        private LineProperties _Cursor = new LineProperties(Color.Red);
        private StoredColor _BidColor = Color.Silver;
        private StoredColor _LastPriceColor = Color.Transparent;
        /// <summary>
        /// A stored Transparent works as a marker meaning "follow BackColor"; see
        /// HistogramBackColor.
        /// </summary>
        private StoredColor _HistogramBackColor = Color.Black;
        private StoredFont _HistogramNumbersFont = new StoredFont();
        private bool _ShowHistogramNumbers = true;
        private HistogramNumberAlignment _HistogramNumberAlignment = HistogramNumberAlignment.Opposite;
        private bool _ShowTooltips = true;
        private LineProperties _HighLineProperties = new LineProperties(Color.Green, 1, DashStyle.Dash);
        private LineProperties _LowLineProperties = new LineProperties(Color.Red, 1, DashStyle.Dash);
        private bool _ShowOpenTimes = true;

        [XmlSerializable]
        [Browsable(false)]
        public string Name { get; set; } = string.Empty;

        [XmlSerializable]
        public TypedStorage Extension = new TypedStorage();

        [XmlSerializable]
        public AutoAnnotationStorage AutoAnnotationStorage = new AutoAnnotationStorage();

        [XmlSerializable]
        public Alerts Alerts = new Alerts();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs DrawingObjects.Cleanup on every area first, so cloning also changes the source
        /// profile. It then writes the whole profile to an XML string and reads it back, which
        /// gives a fully separate object graph. The result is null if the deserializer yields
        /// something that is not a ChartProfile, and subscribers to this instance's events are not
        /// attached to the copy.
        /// </summary>
        public ChartProfile Clone()
        {
            if (Areas.Count > 0)
            {
                CleanupDrawingObjects();
            }

            using (var writer = new System.IO.StringWriter())
            {
                // One serializer instance does both the writing and the reading, so the text is
                // always read back as the type it was written as.
                var serializer = Serializer.Get(typeof(ChartProfile));
                serializer.Serialize(writer, this);

                using (var reader = new System.IO.StringReader(writer.ToString()))
                    return serializer.Deserialize(reader) as ChartProfile;
            }
        }

        /// <summary>
        /// Looks up the profile named in ChartConfig.Instance.DefaultProfile. When a name is set
        /// and found, the stored profile is cloned, so callers can change the result without
        /// touching what ProfileStorage holds. When no name is configured or the lookup returns
        /// null, a fresh profile is built and given a master series through EnsureMasterSeries.
        /// </summary>
        public static ChartProfile Default()
        {
            ChartProfile profile = null;
            if (!string.IsNullOrEmpty(ChartConfig.Instance.DefaultProfile))
            {
                profile = ProfileStorage.Instance.Find(ChartConfig.Instance.DefaultProfile);
            }

            if (profile == null)
            {
                profile = new ChartProfile();
                profile.EnsureMasterSeries();
            }
            else
            {
                profile = profile.Clone();
            }

            return profile;
        }

        /// <summary>
        /// Controls that show objects through ToString, such as Windows Forms list boxes, display
        /// the profile's Name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        [XmlSerializable]
        [DisplayName("Background Color")]
        [Description("Background color of the Data Box")]
        [Category("Data Box")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(typeof(StoredColor), "Transparent")]
        public StoredColor DataBoxBackColor
        {
            get { return _DataBoxBackColor; }
            // Like the other data box settings, this setter does not compare with the old value;
            // it always fires DataBoxStyleChanged, never RefreshRequired.
            set
            {
                _DataBoxBackColor = value;
                RaiseDataBoxStyleChanged();
            }
        }

        [XmlSerializable]
        [DisplayName("Font")]
        [Category("Data Box")]
        [Description("Font of Data Box")]
        public StoredFont DataBoxFont
        {
            get { return _DataBoxFont; }
            set
            {
                _DataBoxFont = value;
                RaiseDataBoxStyleChanged();
            }
        }

        /// <summary>
        /// Data box setters raise only this event, so a listener attached only to RefreshRequired
        /// does not see data box changes.
        /// </summary>
        internal event EventHandler DataBoxStyleChanged;

        private void RaiseDataBoxStyleChanged()
        {
            DataBoxStyleChanged?.Invoke(this, EventArgs.Empty);
        }

        [XmlSerializable]
        [DisplayName("Show OHLC")]
        [Category("Data Box")]
        [Description("Indicates whether a Open, High, Low, Close are shown in Data Box")]
        [DefaultValue(true)]
        [TypeConverter(typeof(BoolOnOffConverter))]
        public bool DataBoxShowOHLC
        {
            get { return _DataBoxShowOHLC; }
            set
            {
                _DataBoxShowOHLC = value;
                RaiseDataBoxStyleChanged();
            }
        }
        [XmlSerializable]
        [DisplayName("Visibility")]
        [Category("Data Box")]
        [Description("Indicates whether a Data Box is visble in the chart")]
        [DefaultValue(true)]
        [TypeConverter(typeof(BoolOnOffConverter))]
        public bool DataBoxVisible
        {
            get { return _DataBoxVisible; }
            set
            {
                _DataBoxVisible = value;
                RaiseDataBoxStyleChanged();
            }
        }

        [XmlSerializable]
        [DisplayName("Number of Columns")]
        [Category("Data Box")]
        [Description("Number of columns in Data Box")]
        [DefaultValue(2)]
        public int DataBoxColumns
        {
            get { return _DataBoxColumns; }
            set
            {
                // Accepts 1 to 15 columns. Any other value, such as 0 or 16, is dropped silently
                // and no event fires.
                if (value > 0 && value < 16)
                {
                    _DataBoxColumns = value;
                    RaiseDataBoxStyleChanged();
                }
            }
        }

        /// <summary>
        /// Same value as the initial _DataBoxColumns and as the DefaultValue attribute on
        /// DataBoxColumns.
        /// </summary>
        public const int DefaultDataBoxColumns = 2;
              

        [XmlSerializable]
        [DisplayName("Additional fractional digits")]
        [Category("Data Box")]
        [Description("Indicates an additional fractional digits count")]        
        public int AdditionalFractionalDigits
        {
            get { return _AdditionalFractionalDigits; }
            set
            { 
                // Accepts 0 to 15 extra digits. A value of -1 or 16 is ignored without an event;
                // the initial value is 1.
                if (value > -1 && value < 16)
                {
                    _AdditionalFractionalDigits = value;
                    RaiseDataBoxStyleChanged();
                }                
            }
        }

        /// <summary>
        /// A series is removable unless it is the master series or is the Source of some indicator
        /// in any area. For example, the first price series returns false, and so does a series
        /// feeding an indicator.
        /// </summary>
        internal bool CanRemove(TimeSeriesBase _TimeSeries)
        {
            if (_TimeSeries == MasterSeries)
                return false;

            foreach (Indicator indicator in Indicators)
                if (indicator.Source == _TimeSeries)
                    return false;

            return true;
        }

        /// <summary>
        /// An area is removable only if it is not the master area and the overload above accepts
        /// every series in it. An area holding an indicator's source therefore blocks removal even
        /// when the indicator sits in another area.
        /// </summary>
        internal bool CanRemove(AreaProfile Area)
        {
            if (Area == Areas.MasterArea)
                return false;

            if (_areas.MasterArea == Area)
                return false;

            foreach (TimeSeriesBase _series in Area.SeriesList)
                if (!CanRemove(_series))
                    return false;

            return true;
        }

        /// <summary>
        /// For every source, clears ContractInfo and then assigns the series its own Symbol again,
        /// so the Symbol setter runs once more with the unchanged symbol. MasterSeries is null
        /// exactly when there are no sources, so with none there is nothing to do. Dispose calls
        /// this first.
        /// </summary>
        public void Deactivate()
        {
            if (MasterSeries != null)
                foreach (HistoryTimeSeries ots in Sources)
                {
                    // The symbol is saved before ContractInfo is cleared, so the same value can be
                    // written back.
                    string s = ots.Symbol;
                    ots.ContractInfo = null;
                    ots.Symbol = s;
                }
        }

        public event AreaEvent AreaAdded;
        public event AreaEvent AreaRemoved;

        /// <summary>
        /// Area heights are rescaled by VerticalRescale before handlers run, so subscribers already
        /// see the adjusted heights.
        /// </summary>
        protected internal virtual void OnAreaAdded(AreaProfile areaProfile)
		{
            VerticalRescale();

            AreaAdded?.Invoke(areaProfile);
        }

        /// <summary>
        /// Same order as OnAreaAdded: the remaining areas are rescaled first, then AreaRemoved
        /// fires.
        /// </summary>
        protected internal virtual void OnAreaRemoved(AreaProfile areaProfile)
		{
            VerticalRescale();

            AreaRemoved?.Invoke(areaProfile);
        }

        #region Chart

        [XmlSerializable]
        [DisplayName("Color")]
        [Description("Background color of the chart")]
        [Category("Background")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(typeof(StoredColor),"White")]
        public StoredColor BackColor
        {
            get { return _backColor; }
            // Transparent is replaced with White, so BackColor is never stored as Transparent.
            // HistogramBackColor falls back to BackColor, so it cannot inherit Transparent either.
            set {
                if (value == Color.Transparent)
                    value = Color.White;
                _backColor = value;
            }
        }

        #endregion

        #region Grid

        [XmlSerializable]
        [Browsable(false)]
        public GridSettings Grid
        {
            get { return this._Grid; }
            set
            {
                this._Grid = value;
                this.RaiseGridChanged();
            }
        }

        private void RaiseGridChanged()
        {
        }

        /// <summary>
        /// The Grid* properties are flat views onto the current Grid object for the property grid.
        /// They read and write its members, so they always reflect whatever GridSettings is
        /// assigned at the moment.
        /// </summary>
        [Category("Grid")]
        [DisplayName("Show Horizontal")]
        [Description("Indicates whether horizontal grid lines are visble")]
        [DefaultValue(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [TypeConverter(typeof(BoolOnOffConverter))]
        public bool GridShowHorizontal
        {
            get { return Grid.ShowHorizontal; }
            set
            {
                Grid.ShowHorizontal = value;
                RaiseGridChanged();
            }
        }

        [Category("Grid")]
        [DisplayName("Show Vertical")]
        [Description("Indicates whether vertical grid lines are visble")]
        [DefaultValue(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [TypeConverter(typeof(BoolOnOffConverter))]
        public bool GridShowVertical
        {
            get { return Grid.ShowVertical; }
            set
            {
                Grid.ShowVertical = value;
                RaiseGridChanged();
            }
        }

        [Category("Grid")]
        [DisplayName("Style")]
        [Description("Style of grid lines")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LineProperties GridStyle
        {
            get { return Grid.Grid; }
            set
            {
                Grid.Grid = value;
                RaiseGridChanged();
            }
        }

        [Category("Grid")]
        [DisplayName("Daily Separator")]
        [Description("Stype of daily separators: vertical lines that separate calendar days")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LineProperties DailySeparator 
        { 
            get { return Grid.DailySeparator; }
            set
            {
                Grid.DailySeparator = value;
                RaiseGridChanged();
            }
        }

        [Category("Grid")]
        [DisplayName("Axis Color")]
        [Description("Color of axis labels")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(typeof(StoredColor), "Black")]
        public Color GridAxisColor
        {
            // Casts the stored label colour to a Color for the editor; setting a Color stores it
            // back into Grid.LabelColor.
            get { return (Color)this.Grid.LabelColor; }
            set
            {
                this.Grid.LabelColor = value;
                RaiseGridChanged();
            }
        }

        [Category("Grid")]
        [DisplayName("Axis Font")]
        [Description("Font of axis labels")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public StoredFont GridAxisFont
        {
            get { return Grid.LabelFont; }
            set
            {
                // A StoredFont whose Font is null is ignored and the current label font kept.
                if (value.Font != null)
                    Grid.LabelFont = value;

                RaiseGridChanged();
            }
        }

        [Category("Grid")]
        [DisplayName("Show Tickmarks")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [Browsable(false)]
        public bool GridShowTickmarks
        {
            get { return Grid.VisibleTickMarks; }
            set { Grid.VisibleTickMarks = value;
                RaiseGridChanged();
            }
        }

        [Category("Grid")]
        [DisplayName("Tickmarks")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public LineProperties GridTickmarkStyle
        {
            get { return Grid.TickMarks; }
            set
            {
                Grid.TickMarks = value;
                RaiseGridChanged();
            }
        }

        [XmlSerializable]
        [Category("Grid")]
        [DisplayName("Selection Color")]
        [Description("Background color of selected range")]
        [DefaultValue(typeof(StoredColor), "Gray")]
        public StoredColor SelectionColor
        {
            get { return this._SelectionColor; }
            set
            {
                this._SelectionColor = value;
                this.RaiseGridChanged();
            }
        }
        #endregion

        #region Time Axis

        [DisplayName("Time Interval, mins")]
        [Category("Time Axis")]
        [Description("Defines an interval (in minutes) between X labels. Zero is for auto-arrangement")]
        [DefaultValue(0)]
        [XmlSerializable]
        [TypeConverter(typeof(TimeIntervalValueConverter))]
        [Editor(typeof(UIAutoIntEditor), typeof(UITypeEditor))]
        public int TimeInterval
        {
            get { return  _timeInterval; }
            // Refreshes only on a real change; assigning the current value does nothing.
            set { if( _timeInterval != value )
                {
                    _timeInterval = value;
                    RaiseRefresh();
                } }
        }

        [DisplayName("Session Aligned")]
        [Category("Time Axis")]
        [Description("Indicates whether X labels are aligned relatively session starting time")]
        [DefaultValue(false)]
        [XmlSerializable]
        [TypeConverter(typeof(BoolOnOffConverter))]
        public bool StartSessionAligned
        {
            get { return  _startSessionAligned; }
            set
            {
                if( _startSessionAligned != value )
                {
                    _startSessionAligned = value;
                    RaiseRefresh();
                }
            }
        }

        [DisplayName("Time Zone")]
        [Category("Time Axis")]
        [Description("Defines time-zone of X labels")]
        [DefaultValue(int.MaxValue)]
        [XmlSerializable]
        [TypeConverter(typeof(TimeZoneConverter))]
        public int TimeZone
        {
            get { return _timeZone; }
            set
            {
                // On a change, every source series receives OnChanged(DataChangedMode.Insert)
                // before RaiseRefresh, so the series notification always comes before the chart
                // refresh. Assigning int.MaxValue turns the conversion off again.
                if (_timeZone != value)
                {
                    _timeZone = value;
                    foreach (HistoryTimeSeries series in Sources)
                        series.OnChanged(DataChangedMode.Insert);
                    RaiseRefresh();
                }
            }
        }

        [DisplayName("Keep Bar Size")]
        [Category("Time Axis")]
        [Description("Keep Bars width on Chart resizing")]
        [DefaultValue(true)]
        [XmlSerializable]
        [TypeConverter(typeof(BoolOnOffConverter))]
        public bool KeepBarSize
        {
            get { return _keepBarSize;}
            set{
                if (_keepBarSize != value)
                {
                    _keepBarSize = value;
                    RaiseRefresh();
                }
            }
        }

        [DisplayName("Number of Bars")]
        [Category("Time Axis")]
        [Description("Number of bars displayed in the chart view. Minimum value is 10.")]
        [XmlSerializable]
        public int NumberOfBars
        {
            get { return _numberOfBars;}
            set
            {
                // Values below MinimumNumberOfBars are raised to it, so assigning 5 stores 10. The
                // clamped value is what gets compared, so assigning 3 while 10 is stored raises no
                // event.
                int numberOfBars = Math.Max(MinimumNumberOfBars, value);
                if (_numberOfBars != numberOfBars)
                {
                    _numberOfBars = numberOfBars;
                    // This overload also raises PropertyChanged with the given name, unlike the
                    // plain RaiseRefresh that most setters use.
                    RaiseRefresh("NumberOfBars");
                }
            }
        }

        /// <summary>
        /// By the System.ComponentModel ShouldSerialize naming convention, returning false tells
        /// the property grid and designers that the value is never to be persisted, and it is shown
        /// as not modified.
        /// </summary>
        private bool ShouldSerializeNumberOfBars()
        {
            return false;
        }

		#endregion

		#region Y-axes

		[XmlSerializable]
		[Browsable(false)]
        public bool ShowPrimaryAxis
        {
            // A boolean view of PrimaryContextAxisY: true for any mode other than None.
            get { return PrimaryContextAxisY != ContextAxisY.None; }
            set
            {
                // Setting true while the axis already shows some mode keeps that mode; only a
                // switch from hidden to shown selects Values.
                if (ShowPrimaryAxis != value)
                    this.PrimaryContextAxisY = value ? ContextAxisY.Values : ContextAxisY.None;
            }
        }

		[DisplayName("Show Right Axis")]
		[Category("Y-axes")]
		[Description("Indicates whether a right axis is visible")]
		[DefaultValue(ContextAxisY.Values)]
		[XmlSerializable]
		public ContextAxisY PrimaryContextAxisY
		{
			get { return this._ShowPrimaryAxis; }
			set
			{
				if (this._ShowPrimaryAxis != value)
				{
					// Visibility is read before the new value is stored, so the setter can detect
					// a switch from shown to hidden. Only that switch moves series: Values to None
					// moves every right-axis series to the left axis, while None to Values, or one
					// visible mode to another, moves nothing.
					var showPrimaryAxisValue = this.ShowPrimaryAxis;
					this._ShowPrimaryAxis = value;

					if (showPrimaryAxisValue && !this.ShowPrimaryAxis)
						this.ReassignAxis(AxisType.Right);

                    this.RaiseRefresh();
                }
			}
		}

		[DisplayName("Snap Lines")]
		[Category("Y-axes")]
		[Description("Indicates whether drawing tools snap to ticks during dragging")]
		[DefaultValue(true)]
		[XmlSerializable]
		[TypeConverter(typeof(BoolOnOffConverter))]
		public bool SnapLines
		{
			get { return _SnapLines; }
			set
			{
				if (_SnapLines != value)
				{
					_SnapLines = value;
                    RaiseRefresh();
				}
			}
		}

		[Browsable(false)]
		[XmlSerializable]
        public bool ShowSecondaryAxis
        {
            // Boolean view of SecondaryContextAxisY, with the same rules as ShowPrimaryAxis.
            get { return SecondaryContextAxisY != ContextAxisY.None; }
            set
            {
                if (ShowSecondaryAxis != value)
                    this.SecondaryContextAxisY = value ? ContextAxisY.Values : ContextAxisY.None;
            }
        }

		[Browsable(true)]
		[DisplayName("Show Left Axis")]
		[Category("Y-axes")]
		[Description("Indicates whether a left axis is visible")]
		[DefaultValue(ContextAxisY.None)]
        [XmlSerializable]
        public ContextAxisY SecondaryContextAxisY
        {
            get { return this._SecondaryContextAxisY; }
            set
            {
                if (this._SecondaryContextAxisY != value)
                {
                    // Mirrors the right-axis setter: hiding the left axis moves every left-axis
                    // series to the right axis.
                    var showSecondaryAxisValue = this.ShowSecondaryAxis;
                    _SecondaryContextAxisY = value;

                    if (showSecondaryAxisValue && !this.ShowSecondaryAxis)
                        this.ReassignAxis(AxisType.Left);

                    this.RaiseRefresh();
                }
            }
        }

		/// <summary>
		/// Moves every series in every area that sits on the given axis to the opposite axis;
		/// series on any other axis type are left as they are.
		/// </summary>
		private void ReassignAxis(AxisType axisType)
		{
			var newAxisType = axisType == AxisType.Left ? AxisType.Right : AxisType.Left;

            foreach(var area in Areas)
			    foreach (var series in area.SeriesList)
				    if (series.AxisType == axisType)
					    series.AxisType = newAxisType;
		}

		#endregion

		#region Scale

		[XmlSerializable]
		[Browsable(false)]
		public bool AutoScroll
        {
            get { return _AutoScroll; }
            // Always refreshes through RaiseRightSideChanged, even when the value is unchanged;
            // Offset behaves the same way.
            set
            {
                _AutoScroll = value;
                RaiseRightSideChanged();
            }
        }

        /// <summary>
        /// Has the same effect as RaiseRefresh; AutoScroll and Offset route through it.
        /// </summary>
        private void RaiseRightSideChanged()
        {
            this.RaiseRefresh();
        }

		[XmlSerializable]
		[Browsable(false)]
		public bool Offset
        {
            get { return _Offset; }
            set
            {
                _Offset = value;
                RaiseRightSideChanged();
            }
        }
		#endregion

		#region Bid/Ask/Last

		[DefaultValue(true)]
        [XmlSerializable]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [Category("Bid/Ask/Last")]
        [DisplayName("Last Price Line")]
        [Description("Indicates whether a horizontal line for last price is visible")]
        public bool ShowLastPriceLine
        {
            get { return _showLastPriceLine; }
            set
            {
                if (_showLastPriceLine != value)
                {
                    _showLastPriceLine = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [Category("Bid/Ask/Last")]
        [DisplayName("Price is up")]
		[Description("Fore color of the last price runner in the case of the price is upper than prev. close price")]
        [DefaultValue(typeof(StoredColor), "LightGreen")]
        public StoredColor PriceIsUp
        {
            get { return _priceIsUp; }
            set
            {
                if (_priceIsUp != value)
                {
                    _priceIsUp = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [Category("Bid/Ask/Last")]
        [DisplayName("Price is down")]
        [Description("Fore color of the last price runner in the case of the price is lower than prev. close price")]
        [DefaultValue(typeof(StoredColor), "Red")]
        public StoredColor PriceIsDown
        {
            get { return _priceIsDown; }
            set
            {
                if (_priceIsDown != value)
                {
                    _priceIsDown = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [Category("Crosshair")]
        [DisplayName("Type")]
        [Description("Controls how the crosshair sticks to mouse and indicators")]
        [DefaultValue(CrosshairOnMouse.Mouse)]
        public CrosshairOnMouse CrosshairOnMouse
        {
            get { return _CrosshairOnMouse; }
            set
            {
                if (_CrosshairOnMouse != value)
                {
                    _CrosshairOnMouse = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [Category("Crosshair")]
        [DisplayName("Style")]
        [Description("Style of crosshair lines")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(typeof(LineProperties), "Red, 1, Solid")]
        public LineProperties Cursor
        {
            get { return _Cursor; }
            set
            {
                // Reference settings such as Cursor and the High/Low line styles are assigned
                // without comparison and always refresh. Editing a member of the existing
                // LineProperties object does not pass through this setter and raises nothing.
                _Cursor = value;
                RaiseRefresh();
            }
        }

        [DefaultValue(false)]
        [XmlSerializable]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [DisplayName("Bid/Ask")]
        [Category("Bid/Ask/Last")]
        [Description("Indicates whether bid/ask runners are visible on Y axis")]
        public bool BidAskVisible
        {
            get { return _bidAskVisible; }
            set
            {
                // No change check: every assignment refreshes, as it does for AskColor, BidColor
                // and LastPriceColor.
                _bidAskVisible = value;
                RaiseRefresh();
            }
        }

        public event EventHandler RefreshRequired;
        internal void RaiseRefresh()
        {
            // RefreshRequired is raised with null event args rather than EventArgs.Empty, so
            // handlers must not use the args.
            RefreshRequired?.Invoke(this, null);
        }

        internal void RaiseRefresh(string propertyName)
        {
            RaiseRefresh();

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [XmlSerializable]
        [DisplayName("Ask Color")]
        [Category("Bid/Ask/Last")]
        [Description("Color of Ask runner")]
        [DefaultValue(typeof(StoredColor), "Silver")]
        public StoredColor AskColor
        {
            get { return _askColor; }
            set
            {
                _askColor = value;
                RaiseRefresh();
            }
        }

        [XmlSerializable]
        [DisplayName("Bid Color")]
        [Category("Bid/Ask/Last")]
        [Description("Color of Bid runner")]
        [DefaultValue(typeof(StoredColor), "Silver")]
        public StoredColor BidColor
        {
            get { return _BidColor; }
            set
            {
                _BidColor = value;
                RaiseRefresh();
            }
        }

        [XmlSerializable]
        [DisplayName("Last Price Color")]
        [Category("Bid/Ask/Last")]
        [Description("Color of Last Price runner")]
        [TypeConverter(typeof(LastPriceColorConverter))]
        [Editor(typeof(LastPriceColorEditor), typeof(UITypeEditor))]
        [DefaultValue(typeof(StoredColor), "Transparent")]
        public StoredColor LastPriceColor
        {
            get { return _LastPriceColor; }
            set
            {
                _LastPriceColor = value;
                RaiseRefresh();
            }
        }

		#endregion

		#region Histogram

		[XmlSerializable]
		[Browsable(false)]
		[DefaultValue(false)]
		public bool HistogramVisible
		{
			get { return _HistogramVisible; }
			set
			{
				// On a real change, every source gets RaiseHistogramUsingChanged before the chart
				// refresh.
				if (_HistogramVisible != value)
				{
					_HistogramVisible = value;

					foreach(var series in Sources)
						series.RaiseHistogramUsingChanged();

					RaiseRefresh();
				}
			}
		}

		[DisplayName("Back Color")]
		[Description("Back color of histogram pane")]
        [Category("Histogram")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlSerializable]
        [DefaultValue(typeof(StoredColor), "Black")]
        public StoredColor HistogramBackColor
        {
            get
            {
                // A stored Transparent means "follow the background": the getter then returns
                // BackColor, which is never Transparent.
                if (_HistogramBackColor == Color.Transparent)
                    return this.BackColor;
                else
                    return _HistogramBackColor;
            }
            set
            {
                // A value equal to the current background is stored as Transparent, so the
                // histogram keeps following later background changes. For example, with BackColor
                // White, setting White stores Transparent, and after BackColor becomes Black the
                // getter returns Black. The change check uses the swapped value, so setting the
                // background colour again while it is already followed raises nothing.
                if (value == this.BackColor)
                    value = Color.Transparent;
                if (value != _HistogramBackColor)
                {
                    _HistogramBackColor = value;
                    RaiseRefresh();
                }
            }
        }

        [DisplayName("Number Font")]
        [Description("Font of histogram numbers")]
        [Category("Histogram")]
        [XmlSerializable]
        [ValueRange(1, 50)]
        public StoredFont HistogramNumbersFont
        {
            get { return _HistogramNumbersFont; }
            set
            {
                // Fonts whose Font is null, and fonts equal to the current one, are ignored and
                // cause no refresh.
                if (value.Font != null && value != (Font)_HistogramNumbersFont)
                {
                    _HistogramNumbersFont = value;
                    RaiseRefresh();
                }
            }
        }

        [DisplayName("Show Numbers")]
        [Description("Show volume numbers. Numbers will be hidden, if there is not enough space to fit text")]
        [Category("Histogram")]
        [DefaultValue(true)]
        [XmlSerializable]
        [TypeConverter(typeof(BoolOnOffConverter))]
        public bool ShowHistogramNumbers
        {
            get { return _ShowHistogramNumbers; }
            set
            {
                if (_ShowHistogramNumbers != value)
                {
                    _ShowHistogramNumbers = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [DisplayName("Number Alignment")]
        [Category("Histogram")]
        [Description("Type of number alignment")]
        [DefaultValue(typeof(HistogramNumberAlignment), "Opposite")]
        public HistogramNumberAlignment HistogramNumberAlignment
        {
            get { return _HistogramNumberAlignment; }
            set
            {
                if (value != _HistogramNumberAlignment)
                {
                    _HistogramNumberAlignment = value;
                    RaiseRefresh();
                }
            }
        }



		#endregion
		#region Tooltips

		[DefaultValue(true)]
		[XmlSerializable]
		[TypeConverter(typeof(BoolOnOffConverter))]
		[Category("Crosshair")]
		[DisplayName("Show Tooltips")]
		[Description("Indicates whether tooltips under mouse will be visible")]
		public bool ShowTooltips
		{
			get { return _ShowTooltips; }
			set
			{
				if (_ShowTooltips != value)
				{
					_ShowTooltips = value;
                    RaiseRefresh();
				}
			}
		}

		#endregion

		#region High/Low

		[DefaultValue(false)]
		[XmlSerializable]
		[TypeConverter(typeof(BoolOnOffConverter))]
		[Category("High/Low")]
		[DisplayName("High Line")]
		[Description("Indicates whether High price are shown as horizontal line")]
		public bool ShowHighLine
		{
			get { return _ShowHighLine; }
			set
			{
				if (_ShowHighLine != value)
				{
					_ShowHighLine = value;
                    RaiseRefresh();
                }
			}
		}

		[XmlSerializable]
		[Category("High/Low")]
		[DisplayName("High Line Style")]
		[Description("Style of High line")]
		[RefreshProperties(RefreshProperties.All)]
		public LineProperties HighLineProperties
		{
			get { return _HighLineProperties; }
			set
			{
				_HighLineProperties = value;
                RaiseRefresh();
            }
		}

		[DefaultValue(false)]
		[XmlSerializable]
		[TypeConverter(typeof(BoolOnOffConverter))]
		[Category("High/Low")]
		[DisplayName("Low Line")]
		[Description("Indicates whether Low price are shown as horizontal line")]
		public bool ShowLowLine
		{
			get { return _ShowLowLine; }
			set
			{
				if (_ShowLowLine != value)
				{
					_ShowLowLine = value;
                    RaiseRefresh();
				}
			}
		}

		[XmlSerializable]
		[Category("High/Low")]
		[DisplayName("Low Line Style")]
		[Description("Style of Low line")]
		[RefreshProperties(RefreshProperties.All)]
		public LineProperties LowLineProperties
		{
			get { return _LowLineProperties; }
			set
			{
				_LowLineProperties = value;
                RaiseRefresh();
            }
		}

		#endregion

		#region General

		[XmlSerializable]
		[Category("General")]
		[DisplayName("Show Open Times")]
		[Description("Switch the chart to show CLOSE or OPEN timestamps")]
		[TypeConverter(typeof(BoolOnOffConverter))]
		public bool ShowOpenTimes
		{
			get { return _ShowOpenTimes; }
			set
			{
				if (_ShowOpenTimes != value)
				{
					// Every source reloads on a change; this setter does not call RaiseRefresh.
					_ShowOpenTimes = value;

					foreach (var series in Sources)
						series.Reload();
				}
			}
		}

        [Browsable(true)]
        [Category("Scale")]
        [DisplayName("Scale")]
        [Description("Properties of selected area")]
        public AreaProfile SelectedArea
        {
            get {
                // With nothing selected, the first area is returned, and null only when there are
                // no areas. A stored selection is returned as it is, without checking that it is
                // still in Areas.
                if (_SelectedArea == null && Areas.Count > 0)
                    return Areas[0];
                
                return _SelectedArea; 
            }
            set
            {
                _SelectedArea = value;
            }
        }
        

		/// <summary>
		/// -1 marks the cache as not computed. The field is internal, so other code in the assembly
		/// can set it back to -1 to force a recount.
		/// </summary>
		internal int _MaxOffset = -1;
		[Browsable(false)]
		internal int MaxOffset
		{
			get
			{
				// Computed on first read as the largest SummaryOffset of any sub-series in any
				// area, starting from 0, so a profile without series yields 0. Later reads return
				// the cached value even if the series change.
				if (_MaxOffset == -1)
				{
					_MaxOffset = 0;

					foreach (TimeSeriesBase tsb in TimeSeries)
						foreach (DataSeries ds in tsb.SubSeries)
							this._MaxOffset = Math.Max(this._MaxOffset, ds.SummaryOffset);
				}
				return _MaxOffset;
			}
		}

		#endregion

		private readonly AreaCollection _areas;

		[Browsable(false)]
        [XmlSerializable]
        public AreaCollection Areas
        {
            get { return _areas; }
            set { }
        }
        
        /// <summary>
        /// A lazy iterator in area order, then series order within each area. Each enumeration
        /// walks the live collections, so the result always reflects the current areas.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<TimeSeriesBase> TimeSeries
        {
            get
            {
                foreach (AreaProfile area in Areas)
                    foreach (TimeSeriesBase series in area.SeriesList)
                        yield return series;
            }
        }

        
        /// <summary>
        /// Only the HistoryTimeSeries items of TimeSeries, in the same order.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<HistoryTimeSeries> Sources
        {
            get
            {
                foreach (TimeSeriesBase ot in this.TimeSeries)
                {
                    HistoryTimeSeries source = ot as HistoryTimeSeries;
                    if (source != null)
                        yield return source;
                }
            }
        }

        /// <summary>
        /// Only the Indicator items of TimeSeries, in the same order.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<Indicator> Indicators
        {
            get
            {
                foreach (TimeSeriesBase ot in this.TimeSeries)
                {
                    Indicator indicator = ot as Indicator;
                    if (indicator != null)
                        yield return indicator;
                }
            }
        }

        /// <summary>
        /// Yields the profile itself first, then each series, each wrapped in a new EditableObject
        /// on every enumeration.
        /// </summary>
        [Browsable(false)]
        internal IEnumerable<EditableObject> Objects
        {
            get
            {
                yield return new EditableObject(this);

                foreach(var chart in TimeSeries)
                    yield return new EditableObject(chart);
            }
        }

        [Browsable(false)]
        internal VolumeSeries VolumeSeries
        {
            get
            {
                // Finds the Volume-scale area through Areas.Find relative to the master area.
                // Returns null when there is no such area, when it is empty, or when its first
                // series is not a VolumeSeries.
                AreaProfile volumeArea = Areas.Find(AreaScale.Volume, Areas.MasterArea);
                if (volumeArea == null || volumeArea.SeriesList.Count == 0)
                    return null;

                return volumeArea.SeriesList[0] as VolumeSeries;
            }
        }

        [Browsable(false)]
        public HistoryTimeSeries MasterSeries
        {
            get
            {
                // The first source in area order, which need not lie in Areas.MasterArea; null
                // when the profile has no HistoryTimeSeries.
                return Sources.FirstOrDefault();
            }
        }

        public TimeSeriesBase FindSeries(string title)
        {
            // Matches a title exactly, or with the spaces removed from the title, so a series
            // titled "Moving Average" is also found by "MovingAverage". Spaces are removed only
            // from the title, not from the query, and the first match in area order wins.
            return TimeSeries.FirstOrDefault(tsb => tsb.Title == title || tsb.Title.Replace(" ", string.Empty) == title);
        }
        
        public SeriesReference FindReference(string Name)
		{
			// First tries the whole name as a reference on the master series. Only when that
			// yields null is the name split into a series title and a property.
			SeriesReference reference = MasterSeries.GetReference(Name);
			if (reference != null)
				return reference;
            
            string property = string.Empty;

            // Dotted form: the regex must match the whole name, as in "SMA(14).Close". The split
            // is at the last dot, giving series "SMA(14)" and property "Close"; a name containing
            // a space never takes this path.
            Regex reg1 = new Regex("[_%$A-Z0-9a-z\\(\\)\\.\\,]{1,}(\\.[_%$A-Z0-9a-z]{1,})");
            Match match1 = reg1.Match(Name);
            if(match1.Success&&match1.Index==0&&match1.Length==Name.Length)
            {
                int index = Name.LastIndexOf(".");
                property = Name.Substring(index + 1);
                Name = Name.Substring(0, index);
            }

            else
            {
                // Colon form, with the property first: "Close:SMA(14)" gives property "Close" and
                // series "SMA(14)". Here the match only has to start at index 0, not cover the
                // whole name, and the split is at the first colon.
                Regex r = new Regex("[_%$A-Z0-9a-z]{1,}:([_%$A-Z0-9a-z\\(\\)\\.\\,]{1,})");
                Match m = r.Match(Name);
                if (m.Success && m.Index == 0)
                {
                    int index = Name.IndexOf(':');
                    property = Name.Substring(0, index);
                    Name = Name.Substring(index + 1);
                }
            }
			
			// When neither form matches, the whole name is looked up as a title with the property
			// left empty; an unknown title returns null.
			var ots = FindSeries(Name);
			if (ots == null)
				return null;

			return ots.GetReference(property);
		}

        /// <summary>
        /// Keeps the area heights summing to about 100. If the total is below 1, every area gets an
        /// equal share, so 3 areas get 33.33 each. If the total is more than 1 away from 100, each
        /// height is scaled by 100/total, so heights 30 and 30 become 50 and 50. A total between 99
        /// and 101 is left untouched.
        /// </summary>
        internal void VerticalRescale()
		{
			if (Areas.Count == 0)
				return;

			double total = 0;
			foreach (AreaProfile ap in Areas)
				total += ap.Height;

			double needTotal = 100;

			if (total < 1)
			{
				double k = needTotal / Areas.Count;
				foreach (AreaProfile ap in Areas)
					ap.Height = k;
			}
			
			else if (Math.Abs(total - needTotal) > 1)
			{
				double k = needTotal / total;
				
                foreach (AreaProfile ap in Areas)
					ap.Height *= k;
			}
		}

		/// <summary>
		/// Linear search over the drawings of all areas; returns the first with the ID, or null.
		/// FindDrawingObject performs the same search.
		/// </summary>
		public DrawingObject FindCustomAnnotation(int id)
		{
			foreach (DrawingObject dobj in DrawingObjects)
				if (dobj.ID == id)
					return dobj;

			return null;
		}

		/// <summary>
		/// Returns the first series in area order with the ID, or null.
		/// </summary>
		public TimeSeriesBase FindID(int ID)
		{
			foreach (TimeSeriesBase tsb in this.TimeSeries)
				if (tsb.ID == ID)
					return tsb;

			return null;
		}


        [XmlSerializable]
        [DisplayName("Show timer")]
        [Category("Countdown timer")]
        [Description("Turns on/off countdown timer in caption of chart")]
        [DefaultValue(true)]
        [TypeConverter(typeof(BoolOnOffConverter))]
        public bool ShowCountdownTimer
        {
            get { return _showCountdownTimer; }
            set
            {
                if (_showCountdownTimer != value)
                {
                    _showCountdownTimer = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [DisplayName("Global Crosshair")]
        [Category("Crosshair")]
        [Description("Turns on/off crosshair synchronisation with other charts")]
        [DefaultValue(false)]
        [TypeConverter(typeof(BoolOnOffConverter))]
        public bool GlobalCrosshair
        {
            // Also returns true while Global.GlobalConfig.ForceGlobalCrosshair is set. The setter
            // compares only against the stored flag, so with forcing on, writing false after
            // reading true still refreshes only if the stored flag was true.
            get { return _globalCrosshair || Global.GlobalConfig.ForceGlobalCrosshair; }
            set
            {
                if (_globalCrosshair != value)
                {
                    _globalCrosshair = value;
                    RaiseRefresh();
                }
            }
        }

		[XmlSerializable]
		[Browsable(false)]
		[DefaultValue(true)]
		public bool AllowSelection
        {
            get { return _allowSelection; }
            set
            {
                if (_allowSelection != value)
                {
                    _allowSelection = value;
                    // Raises PropertyChanged as well as RefreshRequired.
                    RaiseRefresh("AllowSelection");
                }
            }
        }

        /// <summary>
        /// Deactivates the sources, then deletes every area in reverse collection order. The loop
        /// runs over a copied list, so areas can be deleted without disturbing an enumerator over
        /// _areas.
        /// </summary>
        public void Dispose()
        {
			Deactivate();

			List<AreaProfile> areas = new List<AreaProfile>(_areas);
			areas.Reverse();
			foreach (AreaProfile area in areas)
				area.Delete();
        }

        [Browsable(false)]
        public IEnumerable<DrawingObject> DrawingObjects
        {
            get
            {
                // Each area's list is copied with ToList before anything is yielded, so a drawing
                // can be removed from its area during enumeration without breaking the loop over
                // that area.
                foreach (AreaProfile area in Areas)
                    foreach (DrawingObject obj in area.DrawingObjects.List.ToList())
                        yield return obj;
            }
        }

        /// <summary>
        /// Filters DrawingObjects down to those whose Active flag is set.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<DrawingObject> ActiveDrawingObjects
        {
            get
            {
                foreach (DrawingObject obj in DrawingObjects)
                    if (obj.Active)
                        yield return obj;
            }
        }
    
        	public DrawingObject FindDrawingObject(int id)
		{
			foreach (DrawingObject dobj in DrawingObjects)
				if (dobj.ID == id)
					return dobj;

			return null;
		}
        
  
        /// <summary>
        /// Converts to UTC and adds TimeZone whole hours; for TimeZone int.MaxValue the input is
        /// returned unchanged. ToUniversalTime treats a Local or Unspecified value as local time
        /// and leaves a Utc value alone. For example, 10:00 UTC with TimeZone 3 gives 13:00.
        /// </summary>
        internal DateTime ApplyTimeZone(DateTime dateTime)
		{
			if (TimeZone == int.MaxValue)
				return dateTime;

			DateTime result = dateTime.ToUniversalTime();

			// Multiplying by the long TicksPerHour widens TimeZone to long, so the product cannot
			// overflow int.
			long ticks = TimeZone * TimeSpan.TicksPerHour;
			
			// Clamps instead of letting AddHours throw: if the shift would reach or pass
			// DateTime.MaxValue, the result is MaxValue, and the next check likewise clamps to
			// MinValue for negative zones.
			if (ticks > 0 && DateTime.MaxValue.Ticks - result.Ticks <= ticks)
				return DateTime.MaxValue;

			if (ticks < 0 && DateTime.MinValue.Ticks - result.Ticks >= ticks)
				return DateTime.MinValue;
				
			return result.AddHours(TimeZone);
		}

		/// <summary>
		/// Same conversion as ApplyTimeZone, but it reports overflow instead of clamping. When the
		/// shifted ticks would leave the DateTime range, it returns false and leaves dateTime
		/// unchanged. Otherwise, or when TimeZone is int.MaxValue, it returns true, with dateTime
		/// replaced by the shifted UTC value on conversion.
		/// </summary>
		internal bool TryApplyTimeZone(ref DateTime dateTime)
		{
			if (TimeZone != int.MaxValue)
			{
				DateTime result = dateTime.ToUniversalTime();

				long ticks = result.Ticks;
				long timeZoneInTicks = TimeZone * TimeSpan.TicksPerHour;				
				if (timeZoneInTicks <= DateTime.MaxValue.Ticks - ticks && timeZoneInTicks >= DateTime.MinValue.Ticks - ticks)
					dateTime = result.AddHours(TimeZone);
				else
					return false;
			}

			return true;
		}

		/// <summary>
		/// Runs Cleanup on the drawing list of every area; Clone calls this before serializing.
		/// </summary>
		internal void CleanupDrawingObjects()
		{
			foreach (AreaProfile ap in Areas)
				ap.DrawingObjects.Cleanup();
		}

		/// <summary>
		/// Forwards the same request type to every source, in area order.
		/// </summary>
		internal void RequestData(ChartContinuesLoadingState.RequestType requestType)
		{
			foreach (HistoryTimeSeries ots in Sources)
				ots.RequestData(requestType);
		}

		/// <summary>
		/// Passes the runtime type of every series to LicenseManager.Instance.Check; what a failed
		/// check does is decided by that method.
		/// </summary>
		internal void CheckLicenses()
		{
			foreach (TimeSeriesBase tsb in TimeSeries)
				LicenseManager.Instance.Check(tsb.GetType());
		}
		
		/// <summary>
		/// Does nothing if any source already exists. Otherwise it creates a Stock area when there
		/// are no areas and adds a new series from the captured factory to Areas[0]. That series
		/// becomes MasterSeries because it is then the only source.
		/// </summary>
		internal void EnsureMasterSeries()
		{
			if (MasterSeries != null)
				return;
            
            if (Areas.Count<=0)
                Areas.CreateNew(AreaScale.Stock);

			Areas[0].Add(_createHistoryTimeSeries.Create());
		}
    }
}
