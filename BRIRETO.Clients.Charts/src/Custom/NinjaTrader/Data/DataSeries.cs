/*
 * Gives indicator scripts a per-bar series by putting a bar-limited view over an inner chart data
 * series. Every read and write goes through that view, and its upper limit is refreshed from the
 * owning indicator on each access. Empty points are stored as NaN and read back as zero. Each
 * instance registers with its indicator for alignment and removes itself on disposal.
 */
using BRIRETO.Clients.Charts.Details;

using BRIRETO.Clients.Charts.Custom.EL.Runtime;

using BRIRETO.Collections.Immutable;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{

  public class DataSeries : Details.DataSeries, IDataSeries
  {

    public delegate bool Condition();


    private LimitedSeries _limitedSeries;

    private Details.DataSeries _series;


    private bool _isNamedSeries;

    private static int _staticID;


    /// <summary>
    /// Each new instance takes the next value of the shared counter, so the first series created
    /// gets 1 and the third gets 3.
    /// </summary>
    private int _id = _staticID = _staticID + 1;

    public virtual int ID
    {
      get => _id;
      set => _id = value;
    }

    /// <summary>
    /// With no current indicator argument the whole series is visible; otherwise only bars up to
    /// the argument's Start are.
    /// </summary>
    private int UpLimit => Indicator._Arg == null ? _limitedSeries.Length : Indicator._Arg.Start;

    protected internal override Vector<DataPoint> Points
    {
      get => _series.Points;
      set => _series.Points = value;
    }

    private LimitedSeries UnderlyingSeries
    {
      get
      {
        // The limit is set again on every access because the visible range changes as calculation
        // moves forward.
        _limitedSeries.up_limit = UpLimit;
        return _limitedSeries;
      }
    }

    private Indicator.IndicatorBase Indicator => TimeSeries as Indicator.IndicatorBase;

    public override Charts.TimeSeries.PointStyles PointStyles => _limitedSeries.PointStyles;

    public override Charts.TimeSeries.ITimeArr Timestamps => _limitedSeries.Timestamps;

    public override int Length => UnderlyingSeries.Length;

    public virtual double this[int index]
    {
      get => this[index, global::BRIRETO.Clients.Charts.TimeSeries.SeriesOrder.Back];
    }

    public override double this[int Bar, Charts.TimeSeries.SeriesOrder SeriesOrder]
    {
      // NaN marks an empty point, so indexer reads of empty bars return 0.
      get => FilterNaN(UnderlyingSeries[Bar, SeriesOrder], 0);
      set => UnderlyingSeries[Bar, SeriesOrder] = value;
    }

    public override string Text => _isNamedSeries ? base.Text : string.Empty;

    public DataSeries(Indicator.IndicatorBase indicator, MaximumBarsLookBack maximumBarsLookBack) : this(indicator)
    {
    }

    public DataSeries(Indicator.IndicatorBase indicator) : this(indicator, null)
    {
    }

    internal DataSeries(Indicator.IndicatorBase indicator, Gui.Chart.Plot plot) : base(indicator, plot == null
      ? Gui.Chart.Plot.DefaultPlotName
      : plot.Name, plot == null
      ? null
      : plot.CreateChartStyle())
    {

      // Only a series built with a plot keeps its name as Text.
      _isNamedSeries = plot != null;

      _series = new Details.DataSeries(indicator, Name, Style);

      _limitedSeries = new LimitedSeries(_series, 0);

      indicator.LocalAlignableSeries.Add(this);
    }

    public override void Dispose()
    {
      base.Dispose();

      Indicator.LocalAlignableSeries.Remove(this);
    }

    public double Get(int index) => FilterNaN(UnderlyingSeries[index, global::BRIRETO.Clients.Charts.TimeSeries.SeriesOrder.Back], 0);

    public void Reset() => Reset(0);

    /// <summary>
    /// Resetting writes NaN, which later indexer reads and Get return as zero.
    /// </summary>
    public void Reset(int barsAgo) => Set(barsAgo, double.NaN);

    public void Set(double value) => Set(0, value);

    public void Set(int barsAgo, double value) => UnderlyingSeries[barsAgo, global::BRIRETO.Clients.Charts.TimeSeries.SeriesOrder.Back] = value;

    public override bool IsEmpty(int BarDirectIndex) => UnderlyingSeries.IsEmpty(BarDirectIndex);

    public override void LocalAlignExt(Details.DataSeries masterSeries) => _series.LocalAlignExt(masterSeries);

    public override Details.DataSeries RecalcClone(Charts.TimeSeries.TimeSeriesBase timeSeries)
    {
      var clone = base.RecalcClone(timeSeries) as DataSeries;

      clone._series = _series.RecalcClone(timeSeries);

      // The view must be rebuilt around the cloned inner series, or the clone would keep reading
      // this series' points.
      clone._limitedSeries = new LimitedSeries(clone._series, 0);

      // The clone gets a fresh ID instead of sharing this series' ID.
      clone.ID = _staticID = _staticID + 1;

      return clone;
    }

    private double FilterNaN(double value, double defaultValue) => double.IsNaN(value)
      ? defaultValue
      : value;

    int IDataSeries.Count => Count;
  }
}
