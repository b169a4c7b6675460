/*
 * Wraps a series array with an upper bar limit and hands out each of its subseries as a
 * NinjaTrader-style data series.
 */
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{

  internal class LimitedSeriesArray : global::BRIRETO.Clients.Charts.Custom.EL.Runtime.LimitedSeriesArray
  {

    public LimitedSeriesArray(ISeriesArray original, int upLimit) : base(original, upLimit)
    {

    }

    /// <summary>
    /// The subseries comes straight from the wrapped array, and the cast yields null when it is not
    /// this data series type.
    /// </summary>
    public override Series this[int Subseries] => Original[Subseries] as DataSeries;
  }
}
