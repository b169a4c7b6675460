/*
 * Base class for chart series that compute their values from another series, the Source. The
 * Source is found again through SourceID when needed. Setting it moves the change and index-point
 * subscriptions to the new series and walks down the chain of indicators to the history series at
 * its root, MasterSeries. Text given to Input is split by UpdateFeed into an optional feed name
 * and a series name, checked, and then applied. GetChangesRange chooses which indices to
 * recompute, Recalculate(start, end, ...) wraps them in a RecalculateArg for the subclass
 * override, and change notices restyle the source when the indicator colours it.
 */
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;
using System;
using System.Drawing.Design;
using LanguageExt;
using static LanguageExt.Prelude;
using System.Xml.Serialization;
using System.ComponentModel;
using BRIRETO.Clients.Charts.Converters;
using BRIRETO.Clients.Charts.Threading;
using BRIRETO.Clients.Charts.Dialogs;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Domain.Common.Structures;
using BRIRETO.WinForms.Classes;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
	[TypeDescriptionProvider(typeof(TimeSeriesTypeDescriptionProvider))]
	public abstract class Indicator : TimeSeriesBase
	{
		#region Variables
		/// <summary>
		/// Backing value for Displacement. UpdateOffset copies it into the Offset of every
		/// DataSeries.
		/// </summary>
		private int _offset;	
		/// <summary>
		/// Cached result of Source.GetReference(FeedValue). It is cleared whenever Source,
		/// FeedValue or Input changes, so that SourceSeriesRef builds it again.
		/// </summary>
		private SeriesReference _sourceSeriesRef;
		private TimeSeriesBase _source;
		private string _feedValue = string.Empty;
		private bool _tickByTickUpdate = true;

		[Browsable(false), XmlIgnore]
		public HistoryTimeSeries MasterSeries;
		public event IndicatorHistoricalPeriodChangedEvent HistoricalPeriodChanged;
		#endregion

		internal Indicator ParentIndicator { get; set; }

		/// <summary>
		/// An indicator declared with AreaScale.Any takes on its Source's scale. Without a Source,
		/// the declared scale is returned.
		/// </summary>
		protected internal override AreaScale Scale
		{
			get
			{
				if (base.Scale == AreaScale.Any && Source != null)
					return Source.Scale;
				else
					return base.Scale;
			}
		}

		[Browsable(false), XmlIgnore]
		public virtual TimeSeriesBase Source
		{
			// Resolves the Source lazily from the stored SourceID through the profile. If no
			// series is found, SourceID is reset to -1 so the lookup is not tried again.
			get
			{
				if (_source == null && SourceID > -1 && AreaProfile != null)
				{
					var series = AreaProfile.Profile.FindID(SourceID);
					Source = series;
					if (_source == null)
						SourceID = -1;
				}

				return _source;
			}
			set
			{
				// The cache is cleared before the equality check, so even assigning the same
				// series invalidates it.
				_sourceSeriesRef = null;

				if (_source == value)
					return;

				// Handlers are removed from the old series before the new one is subscribed, so
				// events never reach this indicator twice.
				if (_source != null)
				{
					_source.SeriesChanged -= SourceSeriesChanged;
					_source.IndexPointChanged -= Source_IndexPointChanged;
				}

				_source = value;

				if (_source != null)
				{
					SourceID = _source.ID;
					_source.SeriesChanged += SourceSeriesChanged;
					_source.IndexPointChanged += Source_IndexPointChanged;

					// Walks down nested indicators. For example, MACD on LSMA on a price history
					// gives MACD.Source = LSMA and LSMA.Source = history, so MasterSeries is the
					// history.
					TimeSeriesBase s = _source;
					while (s != null && !(s is HistoryTimeSeries))
						s = (s as Indicator).Source;

					MasterSeries = s as HistoryTimeSeries;
				}
				else
				{
					SourceID = -1;
					MasterSeries = null;
				}
					
				// Insert is the only mode treated as invalidating, so this triggers a full
				// recompute.
				OnChanged(DataChangedMode.Insert);
			}
		}

		/// <summary>
		/// Copies the source point's IndexX into the same LocalX slot of every sub-series, skipping
		/// any sub-series too short to hold that slot, then forwards the point.
		/// </summary>
		private void Source_IndexPointChanged(StockPoint sp)
		{
			if (Series == null)
				return;

			for (int k = 0; k < Series.Count; k++)
			{
				DataSeries s = Series[k];
				if (sp.LocalX < s.Count)
				{
					s[sp.LocalX].IndexX = sp.IndexX;
				}
			}

			OnIndexPointChanged(sp);
		}

		[Browsable(false)]
		public override string Title
		{
			// Builds "ShortName(v1, v2, ...)" from the property aggregators. It skips Displacement
			// and HistoricalPeriod declared on Indicator, replaces an empty Input with the master
			// title, and writes a space for null values.
			get
			{
				var _aggregators = Context.PropFieldAggregators;

				string res = string.Empty;
				foreach (PropFieldAggregator aggregator in _aggregators)
				{
					if (aggregator.DeclaringType == typeof(Indicator) &&
						(aggregator.Name == "Displacement" || aggregator.Name == "HistoricalPeriod"))
						continue;

					if (!string.IsNullOrEmpty(res))
						res += ", ";

					if (aggregator.Name == "Input")
					{
						if (string.IsNullOrEmpty(Input))
						{
							if (MasterSeries != null)
								res += MasterSeries.Title;
							else
								res += " ";
						}
						else
							res += Input;
					}
					else
					  res += aggregator.GetValue(this, null)?.ToString() ?? " ";
				}

				return ShortName + "(" + res + ")";
			}
		}

		[Browsable(false)]
		protected internal virtual bool IsColorer
		{
			// An indicator whose result scale is None counts as a colorer. Delete and change
			// notices restyle its source, and it always redraws everything.
			get => Context?.ResultScale == AreaScale.None;  
		}

		[Browsable(false)]
		protected internal override bool RedrawAll 
		{ 
			get => IsColorer;
		}

		[XmlIgnore]
		public override GeneralContractInfo ContractInfo
		{
			// ContractInfo and CurrentTimeframe are delegated to the Source. Without one, the
			// getters return null or a new Timeframe and the setters discard the value.
			get => Source?.ContractInfo;
			set
			{
				if(Source != null)
					Source.ContractInfo = value;
			}
		}

		[Browsable(false)]
		public override Timeframe CurrentTimeframe
		{
			get => Source?.CurrentTimeframe ?? new Timeframe();
			set
			{
				if (Source != null)
					Source.CurrentTimeframe = value;
			}
		}


		[Browsable(false), XmlSerializable]
		public string FeedValue
		{
			get =>_feedValue;
			set
			{
				// Setting the feed here does no validation; it only drops the cached reference.
				_feedValue = value;
				_sourceSeriesRef = null;
			}
		}

		[TypeConverter(typeof(DataFeedConverter))]
		[Description("Input data (historical series or another indicator) that will be processed by the indicator")]
		[Category("Data")]
		[Browsable(true)]
		[XmlNTIgnore]
		public virtual string Input
		{
			// Gives "feed:title", for example "Close:EURUSD". It gives the plain title when the
			// feed is empty or the source has one sub-series with a single Y value.
			get
			{
				if (Source == null)
					return string.Empty;

				if ((Source.SubSeries.Count == 1 && Source.MainSeries.CountY == 1) || string.IsNullOrEmpty(FeedValue))
					return Source.Title;

				return FeedValue + ":" + Source.Title;
			}
			set
			{
				if (value != Input)
				{
					// The old reference is kept so that, if the new source's axis type differs,
					// the indicator takes on that axis type.
					SeriesReference p = SourceSeriesRef;
					UpdateFeed(Profile, value);
					if (p != null && SourceSeriesRef != null && SourceSeriesRef.TimeSeries.AxisType != p.TimeSeries.AxisType)
						AxisType = SourceSeriesRef.TimeSeries.AxisType;
					_sourceSeriesRef = null;
				}
			}
		}

		internal LanguageExt.Option<int> SourceGUID
        {
			get => Optional(Source).Map(s => s.Guid);
        }

		/// <summary>
		/// Splits on the first colon only if it comes before the first '('. So "Close:SMA(9)" gives
		/// the feed "Close" and the series "SMA(9)", while in "SMA(a:b)" the whole text is the
		/// series name. Every check throws before any state changes.
		/// </summary>
		internal void UpdateFeed(ChartProfile profile, string value)
		{
			int i = value.IndexOf(":");
			string sourceSeriesName = value;
			string sourceDataFeed = String.Empty;
			if (i > -1)
			{
				int k = value.IndexOf("(");
				if (k == -1 || i < k)
				{
					sourceDataFeed = value.Substring(0, i);
					sourceSeriesName = value.Substring(i + 1);
				}
			}

			TimeSeriesBase timeSeries = profile.FindSeries(sourceSeriesName);
			if (timeSeries == null)
				throw new Exception("Unknown series: " + sourceSeriesName);

			// Rejects this indicator itself, and any series already fed by it, so that no cycle is
			// formed.
			if (timeSeries == this || IsSourceFor(timeSeries))
				throw new Exception("Recursive data feed: " + sourceSeriesName);

			// A Stock source scale requires a HistoryTimeSeries, and other scales require an equal
			// scale. Any accepts every series.
			if ((SourceScale != AreaScale.Stock && timeSeries.Scale != SourceScale) || 
				(SourceScale == AreaScale.Stock && !(timeSeries is HistoryTimeSeries)))
			{
				if (SourceScale != AreaScale.Any)
					throw new Exception("Incompatible data feed: " + sourceSeriesName);
			}

			// Once initialized, an indicator that inherits its scale (declared Any) cannot switch
			// to a source with a different scale.
			if(Initialized && Source != null)
			{
				if(timeSeries.Scale != Scale && base.Scale == AreaScale.Any)
					throw new Exception("Cannot change scale of indicator for new data feed: " + sourceSeriesName);
			}

			if (timeSeries.GetReference(sourceDataFeed) == null)
				throw new Exception("Invalid data feed: " + sourceDataFeed);

			_feedValue = sourceDataFeed;
			Source = timeSeries;
			_sourceSeriesRef = null;
			OnChanged(DataChangedMode.Insert);
		}


		[Browsable(false), XmlIgnore]
		public SeriesReference SourceSeriesRef
		{
			// Built lazily from Source and FeedValue, then cached.
			get
			{
				SeriesReference p = _sourceSeriesRef;
				if (p == null && Source != null)
					_sourceSeriesRef = p = Source.GetReference(FeedValue);
				return p;
			}
			set
			{
				if (SourceSeriesRef != value)
				{
					if (value != null)
					{
						// The feed becomes the Y value name at the reference's YIndex.
						_feedValue = value.DataSeries.YValueNames[value.YIndex];
						Source = value.TimeSeries;
					}
					else
					{
						_feedValue = string.Empty;
						Source = null;
					}
					_sourceSeriesRef = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		[Browsable(false), XmlSerializable]
		public int SourceID { get; set; } = -1;

		[DisplayName("Tick-by-tick Update")]
		[Description("Update the last value on each tick. Otherwise, the last bar will be empty till closing")]
		[Category("General"), Browsable(true), XmlSerializable, XmlNTIgnore]
		[TypeConverter(typeof(BoolOnOffConverter))]
		[DefaultValue(true)]
		public bool TickByTickUpdate
		{
			get { return _tickByTickUpdate; }
			set
			{
				if (_tickByTickUpdate != value)
				{
					_tickByTickUpdate = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		[Category("Data")]
		[DisplayName("Historical Period")]
		[Description("How much historical data to load")]
		[Browsable(true), XmlSerializable]
		[TypeConverter(typeof(DataRangeConverter)), Editor(typeof(DataRangeEditor), typeof(UITypeEditor))]
		public DataRange HistoricalPeriod { get; set; } = new DataRange(DataRange.RangeType.Days, 1, true);

		internal void OnHistoricalPeriodChanged()
		{
			OnHistoricalPeriodChanged(HistoricalPeriod);
		}

		internal void OnHistoricalPeriodChanged(DataRange range)
		{
			HistoricalPeriodChanged?.Invoke(this, range);
		}


		[Category("Data")]
		[DisplayName("Displacement")]
		[Description("Displacement of the indicator results relatively Input series: a positive value displaces forward, a negative value - backward")]
		[Browsable(true), XmlSerializable, DefaultValue(0)]
		public int Displacement
		{
			get { return _offset; }
			set
			{
				if (_offset == value)
					return;

				_offset = value;
				// Before initialization the offset is applied later by Initialize.
				if(Initialized)
					UpdateOffset();
				OnChanged(DataChangedMode.Insert);
			}
		}

		private void UpdateOffset()
		{
			foreach (DataSeries series in Series)
				series.Offset = Displacement;
		}

		protected override void Initialize()
		{
			// The sub-series carry the displacement before the base initialization runs.
			UpdateOffset();
			base.Initialize();
		}

		public override void Delete()
		{
			// Both are captured first, because assigning Source = null also clears MasterSeries.
			TimeSeriesBase masterSeries = MasterSeries;
			TimeSeriesBase source = Source;
			base.Delete();
			Source = null;

			if (!IsColorer)
				return;

			// A colorer restyles its source, and the master too when that is a different series,
			// so their own colours are shown again.
			source?.OnStyleChanged();

			if (masterSeries != null && masterSeries != source)
				masterSeries.OnStyleChanged();
		}

		/// <summary>
		/// Checks recursively whether this indicator appears anywhere in the candidate's source
		/// chain, stopping at the first series that is not an indicator. Example: with B.Source =
		/// this and C.Source = B, IsSourceFor(C) fails at C, recurses into B and returns true.
		/// </summary>
		internal bool IsSourceFor(TimeSeriesBase series)
		{
			if (!(series is Indicator indicator))
				return false;

			return indicator.Source == this || IsSourceFor(indicator.Source);
		}

		public virtual void Recalculate(RecalculateArg arg)
		{
		}

		#region Private Helpers
		[Browsable(false)]
		protected internal virtual int MinPointCount
		{
			get
			{
				// The default minimum; MACD overrides it.
				return 2;
			}
		}

		protected bool IsWaitingPeriod
		{
			get
			{
				// True when the source's last update is less than 40 ms later than this
				// indicator's, including when it is earlier. It needs a non-null Source.
				return (Source.LastUpdate - LastUpdate).TotalMilliseconds < 40;
			}
		}

		private void StoreSourceState()
		{
		}

		protected bool IsSourceChanged
		{
			get
			{
				return true;
			}
		}

		private bool IsInvalidateMode(DataChangedMode mode)
		{
			return mode == DataChangedMode.Insert;
		}

		protected bool IsSourceDataAvailable
		{
			get
			{
				return Source != null && Source.Initialized && Source.MainSeries.Count > 0;
			}
		}

		/// <summary>
		/// A declared Free or Percent scale suggests that the indicator be placed in its own area.
		/// </summary>
		internal virtual bool IsRecommendNewArea =>
			base.Scale == AreaScale.Free || base.Scale == AreaScale.Percent;

		/// <summary>
		/// Returns the half-open range [Start, End). It is (0, 0) without source data, and Start is
		/// 0 on Insert. FromLastCalculated with 100 points gives Start 99. FromLastNAN takes the
		/// largest LocalX among the sub-series' last visible points.
		/// </summary>
		internal Pair<int, int> GetChangesRange(DataChangedMode mode)
		{
			int Start = 0;
			if (!IsSourceDataAvailable)
				return new Pair<int, int>(0, 0);

			if (IsInvalidateMode(mode))
				Start = 0;
			else
			{
				switch (IncrementalCalculation)
				{
					case IncrementalCalculation.FromFirst:
						Start = 0;
						break;
					case IncrementalCalculation.FromLastCalculated:
						Start = Math.Max(Start, MainSeries.Count - 1);
						break;
					case IncrementalCalculation.FromLastNAN:
						foreach (var series in SubSeries)
						{ 
							DataPoint point = series.LastVisible;
							if (point != null)
								Start = Math.Max(point.LocalX, Start);
						}
						break;
				}
			}

			int End = Start;

			if (MasterSeries.MainSeries?.LastVisible != null)
			{
				// If the master's last visible LocalX is 150, End is 151. Without tick-by-tick
				// updates it is 150, which leaves out the bar still forming.
				End = MasterSeries.MainSeries.LastVisible.LocalX + 1;

				if (!TickByTickUpdate)
					End--;
			}
			
			return new Pair<int, int>(Start, End);
		}

		internal virtual void LocalAlignExt(DataChangedMode mode)
		{
			// With no usable source data, every result is cleared. Insert also clears before each
			// sub-series is aligned to the source's main series.
			if(!IsSourceDataAvailable)
            {
				ClearAll();
				return;
            }

			if (IsInvalidateMode(mode))
				ClearAll();			

			foreach (DataSeries series in SubSeries)
				series.LocalAlignExt(Source.MainSeries);
		}

		protected internal override void Refresh(DataChangedMode Mode)
		{
			base.Refresh(Mode);
		}

		protected internal override void RefreshInternal(DataChangedMode mode)
		{
			// With tick-by-tick updates off, last-bar updates are dropped entirely and no change
			// notice is raised.
			if (!TickByTickUpdate && mode == DataChangedMode.UpdateLast)
				return;

			base.RefreshInternal(mode);
			RaiseSeriesChangedInternal(mode, 0);
		}

		[Browsable(false)]
		public virtual IncrementalCalculation IncrementalCalculation
		{
			get { return IncrementalCalculation.FromLastCalculated; }
		}

		protected internal void RaiseSeriesChangedInternal(DataChangedMode mode, int count)
		{
			RaiseSeriesChanged(mode, count);

			// After notifying, a colorer restyles its source (and a distinct master) on Insert and
			// AddTrail only.
			if (Source == null || !IsColorer)
				return;

			if (mode != DataChangedMode.Insert && mode != DataChangedMode.AddTrail)
				return;

			Source.OnStyleChanged();
			if (MasterSeries != Source)
				MasterSeries.OnStyleChanged();
		}

		internal override void RaiseSeriesChanged(DataChangedMode mode, int count)
		{
			// Only visible sub-series raise their own change events, before the base series does.
			foreach (DataSeries series in base.SubSeries)
				if (series.Visible)
					series.RaiseSeriesChanged(mode, count);

			base.RaiseSeriesChanged(mode, count);
		}

		public void Recalculate(int start, int end, Series inputData, StockArray stockArray, DataChangedMode mode, CustomIndicatorInternal context = null)
		{
			// An empty or inverted range does nothing, not even a timestamp update.
			if (start >= end)
				return;

			RecalculateArg arg = new RecalculateArg(inputData, new ResultArray(this), stockArray, start, end, mode, context);

			// Sub-series are aligned to the master's main series, not to the Source's.
			foreach (DataSeries series in SubSeries)
				series.LocalAlignExt(MasterSeries.MainSeries);

			try
			{
				Recalculate(arg);
			}
			catch (Exception e)
			{
				// Without a custom context, errors propagate. With one, they are logged and
				// LastUpdate is still set.
				if (context == null)
					throw;

				context.Log.Error(e);
			}

			// IsWaitingPeriod compares against this timestamp.
			LastUpdate = DateTime.Now;
			StoreSourceState();
		}

		/// <summary>
		/// Subscribed in the Source setter; the default does nothing.
		/// </summary>
		protected virtual void SourceSeriesChanged(TimeSeriesBase timeSeries,  DataChangedMode mode)
		{
		}

		internal override Task CreateRecalcTask()
        {
			return new RecalcTask(this);
        }

		#endregion //Private Helpers
	}
}
