/*
 * Series of range points with two Y values each: empty points are created as RangePoint bound to
 * this series, and the Y value names come from splitting the series name at commas.
 */
using System;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Details
{
  public class RangeSeries : DataSeriesT<RangePoint>
  {
    public RangeSeries(TimeSeriesBase timeSeries, string name) : base(timeSeries, name) { }
    public RangeSeries(TimeSeriesBase timeSeries, string name, ChartStyle style) : base(timeSeries, name, style) { }

    protected internal override DataPoint CreateEmptyPoint(IndexPoint x, int localX)
    {
      return new RangePoint(this, x, localX);
    }

    public override int CountY
    {
      get { return 2; }
    }

    public override string[] YValueNames
    {
      get { return Name.Split(','); }
    } 
  }
}
