/*
 * Holds a chart area's drawing objects and defines AreaProfile, one pane of a chart profile with
 * its series, drawings, custom levels and two axes. AreaProfile places a history series first when
 * the area has no sources yet, caches the count of non-colorer series, and builds a unique title
 * from the first series. Removing the last series deletes the area itself. Delete tears down the
 * series and drawings before taking the area out of its profile. Changes to the axes or to the
 * custom levels ask the profile to refresh.
 */
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Properties;
using BRIRETO.Clients.Charts.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.Profiles
{
	#region Classes
	[XmlSerializable]
	public class DrawingObjectList
	{
		public DrawingObjectsSerializableList List = new DrawingObjectsSerializableList();

		public void Cleanup()
		{
			// Removes null entries, objects that have a Tag set (which is where auto annotations
			// keep their IAutoAnnotation data), and objects whose type comes from another
			// assembly.
			List.RemoveIf(
				o => o == null || 
				o.Tag != null || 
				o.GetType().Assembly != typeof(DrawingObject).Assembly
				);
		}

		internal void Remove(DrawingObject drawingObject)
		{
			List.Remove(drawingObject);
		}

		internal void Add(DrawingObject drawingObject)
		{
			List.Add(drawingObject);
		}

		/// <summary>
		/// Rebuilds the whole list under SyncRoot. indx must lie between 0 and Count, or
		/// List.Insert throws.
		/// </summary>
		internal void Insert(int indx, DrawingObject drawingObject)
		{
			lock (List.SyncRoot)
			{
				var newList = List.ToList();
				newList.Insert(indx, drawingObject);
				List.Clear();
				List.AddRange(newList);
			}
		}

		/// <summary>
		/// Runs the predicate on a copy taken under the lock and returns the last match, or null if
		/// nothing matches.
		/// </summary>
		internal DrawingObject FindLast(Predicate<DrawingObject> match)
		{
			lock (List.SyncRoot)
				return List.ToList().FindLast(match);
		}
	}
	#endregion

	[TypeConverter(typeof(Converters.AreaProfileConverter))]
	public class AreaProfile
	{
		internal ChartProfile _Profile;
		private readonly Custom.Compilation.IRemoveIndicator _removeIndicator;
		private AreaScale _scale;
		private TimeSeries.TimeSeriesList _seriesList = new TimeSeries.TimeSeriesList();
		private DrawingObjectList _DrawingObjects = new DrawingObjectList();
		private AxisSettings _PrimaryAxis = new AxisSettings();
		private AxisSettings _SecondaryAxis = new AxisSettings();
		private CustomLevels _customLevels;
		private string _Title = string.Empty;
		private bool _deletePending;
		/// <summary>
		/// Caches the number of visible series. A value of -1 marks the cache stale, and
		/// VisibleSeriesCount then recomputes it.
		/// </summary>
		private int _VisibleSeriesListCount;
		private bool _SynchronizedAxes;
		internal double _Height;

		#region Constructors
		public AreaProfile()
		{
			CustomLevels = new CustomLevels();
			// The indicator remover is resolved once here, and Remove uses it later.
			_removeIndicator = Composition.StaticAccess.RemoveIndicator;
		}

		internal AreaProfile(ChartProfile profile, AreaScale scale)
			: this()
		{
			_Profile = profile;
			this.Scale = scale;
		}
		#endregion

		[Browsable(false),
		 XmlSerializable]
		public AreaScale Scale
		{
			get { return _scale; }
			set
			{
				if (_scale != value)
				{
					// Scale can change only while the area has no series. Switching to Volume also
					// sets an automatic lower bound to 0.
					if (this.SeriesList.Count > 0)
					{
						throw new Exception("Cannot change scale of non-empty area");
					}
					else
					{
						_scale = value;
						if (_scale == AreaScale.Volume && double.IsNaN(this.PrimaryAxis.LowerBound))
						{
							this.PrimaryAxis.LowerBound = 0;
						}
					} // else
				} // if
			}
		}

		[Browsable(false),
		 XmlSerializable]
		public TimeSeries.TimeSeriesList SeriesList
		{
			get { return _seriesList; }
			set
			{
				_seriesList = value;
				// The assigned list is relinked to this area, and the cached visible count is
				// marked stale.
				_seriesList.RestoreLinks(this);
				_VisibleSeriesListCount = -1;
			}
		}

		[Browsable( false )]
		public int VisibleSeriesCount
		{
			get
			{
				if ( _VisibleSeriesListCount < 0 )
				{
					int result = 0;
					foreach ( TimeSeries.TimeSeriesBase tsb in this.SeriesList )
					{
						TimeSeries.Indicators.Indicator ind = tsb as TimeSeries.Indicators.Indicator;
						// Colorer indicators are not counted, so a price series plus one colorer
						// indicator gives 1.
						if ( ind == null || !ind.IsColorer )
							++result;
					}

					_VisibleSeriesListCount = result;
				} // if

				return _VisibleSeriesListCount;
			}
		}

		[Browsable(false)]
		[XmlSerializable]
		public DrawingObjectList CustomAnnotations
		{
			// CustomAnnotations and DrawingObjects expose the same field; only CustomAnnotations
			// is serialized.
			get { return _DrawingObjects; }
			set { _DrawingObjects = value; }
		}

		[Browsable(false)]
		public DrawingObjectList DrawingObjects { get { return _DrawingObjects;  } }

		/// <summary>
		/// Collection of horizontal lines with predefined levels
		/// </summary>
		/// <value>The custom levels.</value>
		[XmlSerializable]
		[DisplayName("Custom Levels")]		
		[Description("Collection of horizontal lines with predefined levels")]
		public CustomLevels CustomLevels
		{
			get { return _customLevels; }
			set
			{
				// The Changed handler moves from the old levels to the new ones, so only the
				// current collection triggers a refresh. Setting null, as Delete does, simply
				// unsubscribes.
				if (_customLevels != null)
					_customLevels.Changed -= CustomLevelsChanged;
				_customLevels = value;
				if (_customLevels != null)
					_customLevels.Changed += CustomLevelsChanged;
			}
		}

		/// <summary> Options of right axis</summary>
		/// <value>The primary axis.</value>
		[DisplayName("Right Y-axis")]
		[Description("Options of right axis")]
		[XmlSerializable]
		[DefaultValue(typeof(AxisSettings), "auto-auto")]
		public AxisSettings PrimaryAxis
		{
			get { return _PrimaryAxis; }
			set
			{
				// Only assigning a different instance raises OnLimitChanged. Editing fields of the
				// current AxisSettings raises nothing here.
				if (ReferenceEquals(_PrimaryAxis, value))
					return;

				_PrimaryAxis = value;
				OnLimitChanged();
			}
		}

		/// <summary> Options of left axis</summary>
		/// <value> The secondary axis.</value>
		[DisplayName("Left Y-axis")]
		[Description("Options of left axis")]
		[XmlSerializable]
		[DefaultValue(typeof(AxisSettings), "auto-auto")]
		public AxisSettings SecondaryAxis
		{
			get { return _SecondaryAxis; }
			set
			{
				if (ReferenceEquals(_SecondaryAxis, value))
					return;

				_SecondaryAxis = value;
				OnLimitChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [synchronized axes].
		/// </summary>
		/// <value> <c>true</c> if [synchronized axes]; otherwise, <c>false</c> .</value>
		[DisplayName("Synchronized Axes")]
		[Description("Indicates whether the left and right axes are synchronized")]
		[XmlSerializable]
		[DefaultValue(false),
		 TypeConverter(typeof(BoolOnOffConverter))]
		public bool SynchronizedAxes
		{
			get { return _SynchronizedAxes; }

			set
			{
				if ( _SynchronizedAxes != value )
				{
					_SynchronizedAxes = value;
					OnLimitChanged();
				}
			}
		}

		[XmlSerializable]
		[Browsable(false)]
		public double Height
		{
			get { return _Height; }
			set { _Height = value; }
		}

		[Browsable(false)]
		public string Title
		{
			get
			{
				// A set or cached title is returned as is. An empty area, or one without a
				// profile, returns _Title unchanged, which may be empty.
				if (!string.IsNullOrEmpty(_Title) || SeriesList.Count <= 0 || Profile == null)
					return _Title;

				int suffix = 2;
				var series0 = SeriesList[0];

				string baseTitle = series0.Name;
				if (series0 is TimeSeries.HistoryTimeSeries)
				{
					var hts = series0 as TimeSeries.HistoryTimeSeries;
					baseTitle = !string.IsNullOrEmpty(hts.Symbol)
						? hts.Symbol
						: BRIRETO.WinForms.Classes.Resources.Localize("History");
				}

				string title = baseTitle;
				// Appends a counter until no area uses the title. If "X" is taken, it tries "X 2",
				// then "X 3". This area's own _Title is empty at this point, so it never blocks
				// itself.
				while (Profile.Areas.Find(ap => ap._Title == title) != null)
				{
					title = baseTitle + @" " + suffix;
					++suffix;
				}

				_Title = title;
				return _Title;
			}

			internal set { _Title = value; }
		}

		[Browsable(false)]
		public ChartProfile Profile
		{
			get { return _Profile; }
			internal set { _Profile = value; }
		}

		[Browsable(false)]
		internal AreaProfile MasterArea
		{
			get
			{
				if (SeriesList.Count == 0)
					return null;
				var indicator = SeriesList[0] as TimeSeries.Indicators.Indicator;
				// The master is the area of the first series' source when that series is an
				// indicator; otherwise it is null.
				return indicator?.Source?.AreaProfile;
			}
		}

		[Browsable(false)]
		public List<TimeSeries.TimeSeriesBase> Sources
		{
			get
			{
				List<TimeSeries.TimeSeriesBase> sources = new List<TimeSeries.TimeSeriesBase>();

				foreach (TimeSeries.TimeSeriesBase tsb in SeriesList)
				{
					TimeSeries.TimeSeriesBase series = null;
					// Collects the distinct data sources in SeriesList order: history series count
					// as themselves and indicators contribute their source, while other series
					// types add nothing.
					if (tsb is TimeSeries.HistoryTimeSeries)
					{
						series = tsb;
					}
					else
					{
						if (tsb is TimeSeries.Indicators.Indicator indicator)
							series = indicator.Source;
					} // if

					if (series != null  &&  sources.IndexOf(series) == -1)
						sources.Add(series);
				}

				return sources;
			}
		}

		public void Add(TimeSeries.TimeSeriesBase timeSeries)
		{
			Add(timeSeries, false);
		}

		public void Remove(TimeSeries.TimeSeriesBase timeSeries)
		{
			Remove(timeSeries, false);
		}

		/// <summary>
		/// When silent is false, every profile indicator whose Source is this series is deleted
		/// too, working from a copy because Delete may change that list. An area left empty deletes
		/// itself unless a Delete is already under way.
		/// </summary>
		public void Remove(TimeSeries.TimeSeriesBase timeSeries, bool silent)
		{
			_Title = string.Empty;

			if (!silent)
			{
				foreach (var indicator in new List<TimeSeries.Indicators.Indicator>(Profile.Indicators))
				{
                    if (ReferenceEquals(indicator.Source, timeSeries))
						indicator.Delete();
				}
			}
			SeriesList.Remove(timeSeries);
			_VisibleSeriesListCount = -1;
			// Reset to -1, in the same way as in Add and Delete.
			Profile._MaxOffset = -1;
			TimeSeriesRemoved?.Invoke(timeSeries);

			// The as cast yields null for series that are not CustomIndicatorInternal.
			_removeIndicator.Remove(timeSeries as Custom.CustomIndicatorInternal);

			if (!_deletePending && this.SeriesList.Count == 0)
			{
				this.Delete();
			}
		}

		public void Delete()
		{
			// While this flag is set, Remove calls that empty the area do not start another
			// Delete.
			_deletePending = true;
			try
			{
				Profile._MaxOffset = -1;

				// Works on copies, because deleting series and drawings may change the lists being
				// walked.
				foreach (var timeSeriesBase in new List<TimeSeries.TimeSeriesBase>(this.SeriesList))
				{
					timeSeriesBase.Delete();
				}

				this.DrawingObjects.List.ToList().ForEach(dobj => dobj.Delete());

				_Profile.Areas.Remove(this);
				CustomLevels = null;
			}
			finally
			{
				_deletePending = false;
			}
		}

		private void Add(TimeSeries.TimeSeriesBase timeSeries, bool silent)
		{
			_Title = string.Empty;

			// A history series goes to index 0 only when the area has no sources yet, so it
			// becomes SeriesList[0], which Title and MasterArea read.
			if (timeSeries is TimeSeries.HistoryTimeSeries && this.Sources.Count == 0)
			{
				SeriesList.Insert(0, timeSeries);
			}
			else
			{
				SeriesList.Add(timeSeries);
			}
			_VisibleSeriesListCount = -1;
			timeSeries.AreaProfile = this;
			Profile._MaxOffset = -1;

			// silent suppresses only the TimeSeriesAdded event; OnChanged with Insert still runs.
			if (!silent)
				TimeSeriesAdded?.Invoke(timeSeries);

			timeSeries.OnChanged(DataChangedMode.Insert);
		}

		public override string ToString()
		{
			return Title;
		}

		protected virtual void OnLimitChanged()
		{
			// The profile refresh happens before LimitChanged fires. Profile can be null until
			// AreaCollection.Add sets it.
			Profile?.RaiseRefresh();
			LimitChanged?.Invoke(this);
		}

		private void CustomLevelsChanged(object sender, EventArgs e)
		{
			Profile?.RaiseRefresh();
		}

		#region Events
		public event TimeSeriesEvent TimeSeriesRemoved;
		public event TimeSeriesEvent TimeSeriesAdded;
		public event AreaEvent LimitChanged;
		#endregion
	}
}
