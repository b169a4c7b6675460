/*
 * Abstract base for a chart time series: it owns a list of data sub-series, gives index-based
 * access to their values and holds display settings for the property grid and XML. The sub-series
 * list is built on first access through SubSeries, MainSeries or GetSubSeries, which call
 * PrepareInitObjects to create the list from DefaultSubseries, merge saved styles from Lines,
 * apply saved ZOrders and then run the Initialize hook. Display-flag setters raise StyleChanged or
 * go through OnChanged, which refreshes and then raises Changed; both do nothing until the series
 * is Initialized. Two static counters shared by all instances hand out ID and Guid values, and
 * RecalcClone keeps one cached shallow copy per series.
 */
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Threading;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Domain.Common.Extensions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    /// <summary>
    /// Represents a time series base.
    /// </summary>
    public abstract class TimeSeriesBase : MarshalByRefObject
    {
        /// <summary>
        /// Null until PrepareInitObjects runs. Some members read it directly, while SubSeries and
        /// GetSubSeries build it on demand.
        /// </summary>
        internal DataSeriesList Series;
        /// <summary>
        /// Highest ID issued or assigned so far, shared by all instances. The ID setter raises it
        /// so that later ++_maxID values stay above IDs loaded from a file.
        /// </summary>
        private static int _maxID;
        /// <summary>
        /// Separate static counter for Guid; each RecalcClone copy takes a fresh value from it.
        /// </summary>
        private static int _guidCounter;

        AxisType _axisType;

        private bool _visible = true;
        private bool _showRunners = true;
        private bool _showDataBox = true;
        private bool _autoZoom = true;
        /// <summary>
        /// Runs per instance, so every new series takes the next counter value; deserialization may
        /// later overwrite it through ID.
        /// </summary>
        private int _id = ++_maxID;

        protected TimeSeriesBase()
        {
        }

        [Browsable(false)]
        [XmlIgnore]
        public abstract GeneralContractInfo ContractInfo { get; set; }

        [Browsable(false)]
        public abstract Timeframe CurrentTimeframe { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        protected internal abstract DataSeries[] DefaultSubseries { get; }

        /// <summary>
        /// Create tasks on calculation history series and add to list of task processor queue.
        /// </summary>
        /// <returns>Task</returns>
        internal abstract Task CreateRecalcTask();

        [Browsable(false)]
        public abstract string Title { get; }

        public event TimeSeriesDataEvent SeriesChanged;

        // style changed notification event
        internal event TimeSeriesEvent StyleChanged;
        // session time changed notification event
        internal event TimeSeriesEvent SessionTimeChanged;
        // intex point changed event
        internal event IndexPointChangedEvent IndexPointChanged;

        internal event TimeSeriesEvent Changed;

        [Description("Color of series (or the first series)")]
        [Category("Appearance")]
        [DisplayName("Color")]

        public virtual Custom.Colors.StoredColor Color
        {
            // Goes to the first sub-series' style, so the first access creates the sub-series;
            // with no sub-series, MainSeries is null and the access throws.
            get { return MainSeries.Style.Color; }
            set
            {
                MainSeries.Style.Color = value;
            }
        }

        [Description("The plot style of series (or the first series)")]
        [Category("Appearance")]
        [TypeConverter(typeof(Converters.ChartTypeConverter))]
        [DisplayName("Chart Style")]
        [DefaultValue(SeriesChartType.Line)]

        public SeriesChartType ChartType
        {
            get { return MainSeries.Style.ChartType; }
            set
            {
                MainSeries.Style.ChartType = value;
            }
        }

        [Description("Hides/shows series")]
        [Category("General")]
        [DisplayName("Visible")]
        [XmlSerializable]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [DefaultValue(true)]

        public virtual bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // This setter has no equality check, unlike the other flags, so assigning the same
                // value still raises a style notification once initialized.
                _visible = value;

                // Skips notification before sub-series exist; OnStyleChanged repeats this check
                // itself.
                if (Initialized)
                {
                    OnStyleChanged();
                }
            }
        }

        [Description("Indicates whether last values should be displayed on the Y axis (in a runner)")]
        [Category("General")]
        [DisplayName("Show Runners")]
        [XmlSerializable]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [DefaultValue(true)]
        public bool ShowRunners
        {
            get { return _showRunners; }
            set
            {
                if (_showRunners != value)
                {
                    _showRunners = value;
                    if (Initialized)
                    {
                        OnStyleChanged();
                    }
                }
            }
        }

        [Description("Indicates whether values should be displayed in Data Box")]
        [Category("General")]
        [DisplayName("Show in Data Box")]
        [XmlSerializable]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [DefaultValue(true)]
        public bool ShowDataBox
        {
            get { return _showDataBox; }
            set
            {
                if (_showDataBox != value)
                {
                    _showDataBox = value;
                    if (Initialized)
                    {
                        OnStyleChanged();
                    }
                }
            }
        }

        [Description("Indicates whether the chart should zooms corresponding Y-axis to show all points of series from visible range")]
        [Category("General")]
        [DisplayName("Auto-Zoom")]
        [XmlSerializable]

        [TypeConverter(typeof(BoolOnOffConverter))]
        [DefaultValue(true)]
        public bool AutoZoom
        {
            get { return _autoZoom; }
            set
            {
                if (_autoZoom != value)
                {
                    _autoZoom = value;
                    // Goes through OnChanged, which calls RefreshInternal and raises Changed,
                    // rather than through StyleChanged.
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Description("Linked Y axis")]
        [Category("General")]
        [DisplayName("Axis Y")]
        [XmlSerializable]
        [DefaultValue(AxisType.Right)]
        public AxisType AxisType
        {
            get
            {
                return _axisType;
            }
            set
            {
                if (_axisType != value)
                {
                    _axisType = value;

                    // Selecting an axis switches that axis on in the chart profile, and the other
                    // axis is left as it is. Any value other than Left shows the secondary axis.
                    if (Profile != null)
                    {
                        if (AxisType == AxisType.Left)
                        {
                            Profile.ShowPrimaryAxis = true;
                        }
                        else
                        {
                            Profile.ShowSecondaryAxis = true;
                        }
                    }

                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public DataSeries MainSeries { get { return GetSubSeries(0); } }


        [Browsable(false)]
        [XmlIgnore]
        internal TimeSeriesContext Context { get; set; }

        /// <summary>
        /// Context is assigned by TimeSeriesContext.CreateInstance, and these properties read it
        /// without a null check.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        internal string ShortName => Context.ShortName;

        [Browsable(false)]
        [XmlIgnore]
        internal string Name => Context.Name;

        [Browsable(false)]
        [XmlIgnore]
        internal AreaScale SourceScale => Context.SourceScale;

        [Browsable(false)]
        protected internal virtual AreaScale Scale => Context.ResultScale;

        [Browsable(false)]
        [XmlSerializable]
        public int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                // Keeps the shared counter at or above any assigned ID, so the next new series
                // gets a larger one.
                _maxID = Math.Max(_id, _maxID);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public DataSeriesList SubSeries
        {
            get
            {
                // Lazy creation: the first read builds the sub-series and runs Initialize.
                if (Series == null) PrepareInitObjects();
                return Series;
            }
        }

        internal DateTime LastUpdate = DateTime.MinValue;

        [Browsable(false)]
        protected internal virtual bool RedrawAll => false;

        [Browsable(false)]
        internal int MaxOffset => Series.Select(s => s.SummaryOffset).Concat(new[] { 0 }).Max();

        internal DataSeries GetSubSeries(int Sub)
        {
            if (Series == null) PrepareInitObjects();
            // Only indices at or above the count return null; lower indices go straight to the
            // list.
            return Sub < Series.Count ? Series[Sub] : null;
        }

        [Browsable(false)]
        [XmlIgnore]
        public AreaProfile AreaProfile
        {
            get { return AreaProfileInternal; }
            internal set { AreaProfileInternal = value; }
        }
        /// <summary>
        /// Virtual storage behind AreaProfile, so a subclass can redirect it while the public
        /// setter stays internal.
        /// </summary>
        internal virtual AreaProfile AreaProfileInternal { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public ChartProfile Profile
        {
            // Once the series is attached to an area, the area's profile is returned and the value
            // stored by the setter is ignored.
            get { return AreaProfile == null ? _profile : AreaProfile.Profile; }
            set { _profile = value; }
        }
        private ChartProfile _profile;

        internal bool IsForceSingleExecution
        {
            get
            {
                if (!_isForceSingleExecution.HasValue)
                {
                    // True when the context requests single-threading, or when any sub-series is a
                    // DataSeries subtype from another assembly. A null Context counts as not
                    // single-threaded. Reading SubSeries may create the sub-series.
                    _isForceSingleExecution = Context?.ExecutionMode == ChartExecutionMode.SingleThreading ||
                                              SubSeries.Any(dataSeries => dataSeries.GetType().Assembly != typeof(DataSeries).Assembly);
                }


                // Cached after the first read and never reset here, so later changes to
                // Context.ExecutionMode or SubSeries have no effect.
                return _isForceSingleExecution.Value;
            }
        }
        private bool? _isForceSingleExecution;

        bool _initialized = true;
        [Browsable(false)]
        protected internal bool Initialized
        {
            // The flag alone is not enough: sub-series must exist and the first must have a
            // non-empty name, so setting true does not guarantee reading true. It reads Series
            // directly and never triggers creation.
            get => _initialized && Series != null && Series.Count > 0 && !string.IsNullOrEmpty(MainSeries.Name);
            set => _initialized = value;
        }

        DataSeriesStyles _lines;

        [Description("Line settings")]
        [Category("Appearance")]
        [XmlNTIgnore]
        [DisplayName("Styles")]
        [XmlSerializable]
        [RefreshProperties(RefreshProperties.All)]

        public DataSeriesStyles Lines
        {
            // Created on first read; the empty setter discards assigned values, so styles change
            // only through the instance the getter returns.
            get { return _lines ?? (_lines = new DataSeriesStyles()); }
            set { }
        }

        /// <summary>
        /// Saved z-order per sub-series position, filled by UpdateZOrders and read back by
        /// GetZOrder when the sub-series are rebuilt.
        /// </summary>
        [Browsable(false)]
        public System.Collections.Generic.List<int> ZOrders { get; set; }

        protected DataSeries[] GenerateDefaultSubseries(string Subseries, string DefaultColor)
        {
            // Names are upper-cased and matched to colors by position. The array length follows
            // the color list, so extra names are dropped and a longer color list throws. For
            // example, ("Upper,Lower", "Red,Blue") yields UPPER in Red and LOWER in Blue.
            string[] subs = Subseries.ToUpper().Split(',');
            string[] colors = DefaultColor.Split(',');
            DataSeries[] result = new DataSeries[colors.Length];

            for (int i = 0; i < result.Length; i++)
            {
                DataSeries series = new DataSeries(this, subs[i])
                {
                    Style =
                    {
                        Color = (Custom.Colors.StoredColor)(System.Drawing.Color.FromName(colors[i]))
                    }
                };

                result[i] = series;
            }

            return result;
        }

        public virtual SeriesReference GetReference(string SeriesName)
        {
            // A single sub-series with one Y value matches whatever name is asked for.
            if (MainSeries.CountY == 1 && Series.Count == 1)
            {
                return new SeriesReference(MainSeries);
            }

            if (MainSeries.CountY > 1)
            {
                int result = 0;

                // With several Y value names, the name picks its index: for names {Open, High,
                // Low, Close}, "Low" gives 2. With one name or none, index 0 is used.
                if (MainSeries.YValueNames.Length > 1)
                {
                    result = Array.IndexOf(MainSeries.YValueNames, SeriesName);
                }

                // A lookup miss with a non-empty name gives null.
                return (result > -1 || String.IsNullOrEmpty(SeriesName)) ? new SeriesReference(MainSeries, result) : null;
            }
            else
            {
                // Main series holds one Y value per point, so the name selects a whole sub-series
                // instead.
                DataSeries series = SubSeries[SeriesName];
                return series == null ? null : new SeriesReference(series);
            }
        }

        //	True if there are any points in the series
        [Browsable(false)]
        public bool HasPoints => Series != null && Series.Count > 0 && (MainSeries.Count > 0);

        internal virtual TimeSeriesBase Clone()
        {
            // Unlike CreateClone, assigns no new ID here.
            return Utils.Tools.Clone(this);
        }

        /// <summary>
        /// Set only on copies made by RecalcClone; IsCloned tests it.
        /// </summary>
        internal TimeSeriesBase CloneOrigin { get; private set; }

        /// <summary>
        /// Cached copy returned by RecalcClone until ResetClone or a forced clone replaces it.
        /// </summary>
        internal TimeSeriesBase MyClone { get; set; }

        protected bool IsCloned => CloneOrigin != null;

        internal virtual TimeSeriesBase CreateClone()
        {
            TimeSeriesBase clone = Utils.Tools.Clone(this);
            // Going through the ID setter also updates _maxID, although ++_maxID already made this
            // the maximum.
            clone.ID = ++_maxID;
            return clone;
        }

        internal int Guid = ++_guidCounter;

        internal virtual TimeSeriesBase ResetClone()
        {
            // Dropping the cache makes the next RecalcClone build a new copy.
            MyClone = null;
            return this;
        }

        internal virtual TimeSeriesBase RecalcClone(bool enforcedClone)
        {
            TimeSeriesBase clone = MyClone;


            // The cached copy is reused unless none exists or a fresh one is forced.
            if (clone == null || enforcedClone)
            {
                // Shallow copy: events, Context, profile fields and the cached
                // IsForceSingleExecution value are shared with or copied from the source.
                clone = (TimeSeriesBase)MemberwiseClone();
                clone.Guid = ++_guidCounter;
                // Assigned directly, bypassing the ID setter, after the counter was already
                // incremented.
                clone._id = ++_maxID;
                clone.CloneOrigin = this;
                // MemberwiseClone copied this series' MyClone, so it is cleared to stop the copy
                // pointing at a clone of the source.
                clone.MyClone = null;
                MyClone = clone;
            }

            // Styles and sub-series are copied again on every call, even when the cached clone is
            // reused, so the clone follows the source's current state.
            if (_lines != null)
            {
                clone._lines = _lines.Clone();
            }

            if (Series != null)
            {
                clone.Series = Series.RecalcClone(clone);
            }


            return clone;
        }

        internal virtual double GetValue(int index, int subseries)
        {
            DataSeries series = MainSeries;
            // With one Y value per point, subseries selects a sub-series and Y index 0; otherwise
            // it selects a Y index within the main series. With CountY 4, GetValue(10, 3) reads
            // the fourth value of point 10.
            if (MainSeries.CountY == 1)
            {
                series = GetSubSeries(subseries);
                subseries = 0;
            }

            // An index or Y index out of range gives NaN instead of throwing.
            return (0 <= index && index < series.Count && subseries < series.CountY)
                ? series[index][subseries]
                : double.NaN;
        }

        internal virtual void SetValue(int index, int subseries, double value)
        {
            DataSeries series = MainSeries;
            if (MainSeries.CountY == 1)
            {
                series = GetSubSeries(subseries);
                subseries = 0;
            }

            if (0 <= index && index < series.Count)
            {
                DataPoint point = series[index];
                if (subseries < series.CountY)
                {
                    // NaN is stored as an empty point rather than as a value; any other value
                    // clears the empty mark and is written. Out-of-range positions are ignored.
                    if (double.IsNaN(value))
                    {
                        point.Empty = true;
                    }
                    else
                    {
                        point.Empty = false;
                        point[subseries] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Hook run by PrepareInitObjects after the sub-series list is built.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// Find index of a point with given time.
        /// If the point is not found, return preceeding index or zero if the time is less than the first point.
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int Find(DateTime dt)
        {
            if (MainSeries.Count == 0) return 0;

            DataPoint pt = MainSeries.Find(dt, true);

            // A match returns the point's own LocalX.
            if (pt != null) return pt.LocalX;

            if (dt < MainSeries[0].Timestamp) return 0;

            // When no point comes back and dt is not before the first point, the last index is
            // used.
            return MainSeries.Count - 1;
        }

        public virtual void Delete()
        {
            AreaProfile.Remove(this);
        }

        public override string ToString()
        {
            return Title;
        }

        protected internal virtual void OnStyleChanged()
        {
            if (Initialized)
            {
                StyleChanged?.Invoke(this);
            }
        }

        protected internal virtual void OnSessionTimeChanged()
        {
            if (Initialized)
            {
                SessionTimeChanged?.Invoke(this);
            }
        }

        protected internal void OnChanged()
        {
            OnChanged(DataChangedMode.Insert);
        }

        /// <summary>
        /// Does nothing before initialization or while detached from an area. If RefreshInternal
        /// throws, Changed is not raised and the message goes to Print, which is empty in this
        /// class.
        /// </summary>
        protected internal void OnChanged(DataChangedMode Mode)
        {
            if (!Initialized || AreaProfile == null)
            {
                return;
            }

            try
            {
                RefreshInternal(Mode);
                Changed?.Invoke(this);
            }
            catch (Exception err)
            {
                Print(err.Message);
            }
        }

        /// <summary>
        /// Empty in this class, so errors passed to it from OnChanged are not reported unless a
        /// subclass overrides it.
        /// </summary>
        public virtual void Print(params object[] p)
        {
        }

        internal virtual void RaiseSeriesChanged(DataChangedMode mode, int count)
        {
            SeriesChanged?.Invoke(this, mode);
        }

        internal void OnIndexPointChanged(StockPoint sp)
        {
            IndexPointChanged?.Invoke(sp);
        }

        protected void ClearAll()
        {
            // No-op before the sub-series exist; otherwise it empties their points but keeps the
            // sub-series themselves.
            if (Series == null)
            {
                return;
            }

            foreach (DataSeries series in Series)
            {
                series.Clear();
            }
        }

        public void Refresh()
        {
            // Calls RefreshInternal directly, so it skips OnChanged's Initialized and AreaProfile
            // checks and does not raise Changed.
            RefreshInternal(DataChangedMode.Insert);
        }

        protected internal virtual void Refresh(DataChangedMode Mode)
        {
        }

        protected internal virtual void RefreshInternal(DataChangedMode mode)
        {
        }

        protected virtual void PrepareInitObjects()
        {
            // Order matters: Initialize may rely on the sub-series list existing.
            CreateSeries();
            Initialize();
        }

        protected void CreateSeries()
        {
            // Replaces any existing list with fresh entries from DefaultSubseries.
            Series = new DataSeriesList();

            foreach (DataSeries def in DefaultSubseries)
            {
                // Lines is keyed by sub-series name, so saved styles match by name, not by
                // position.
                ChartStyle styleDef = Lines[def.Name];
                // Если стиль есть то использовать его. Это нужно при загрузке из файла
                if (styleDef != null)
                {
                    def.Style = styleDef;
                }
                else
                {
                    // Registering the default style means the next rebuild finds it by name.
                    Lines.Add(new SubseriesDef(def));
                }

                // The count before the Add is this sub-series' position, so saved ZOrders map by
                // position; -1 when nothing is saved.
                def.ZOrder = GetZOrder(Series.Count);

                Series.Add(def);
            }
        }

        private int GetZOrder(int index)
        {
            // Gives -1 when no list is saved or the position is outside it.
            return ZOrders == null ? -1 : (index < 0 || index >= ZOrders.Count) ? -1 : ZOrders[index];
        }

        /// <summary>
        /// Copies each sub-series' current ZOrder into ZOrders so that it is saved and restored by
        /// CreateSeries. TimeSeriesList.WriteXml calls this before serializing, and reading
        /// SubSeries may create the sub-series.
        /// </summary>
        internal void UpdateZOrders()
        {
            var result = new System.Collections.Generic.List<int>();
            foreach (var data in SubSeries)
            {
                result.Add(data.ZOrder);
            }

            this.ZOrders = result;
        }
    }
}
