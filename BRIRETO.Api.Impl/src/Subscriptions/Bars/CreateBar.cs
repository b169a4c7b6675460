/*
 * Maps a bar message to a Bar field by field, casting the tick count to int. It adds each
 * timestamp's separate tick offset (100 ns units) to rebuild the full open and close times.
 */
namespace BRIRETO.Api.Impl.Subscriptions.Bars {
using Api.Msgs.Subscriptions;
using Api.Subscriptions.Bars;

internal static class CreateBar {
  public static Bar Create(BarMsg bar) =>
      new Bar(bar.Open,
              bar.High,
              bar.Low,
              bar.Close,
              bar.Settle,
              (int) bar.Ticks,
              bar.UpTicks,
              bar.DownTicks,
              bar.Volume,
              bar.UpVolume,
              bar.DownVolume,
              bar.OpenTimestamp.AddTicks(bar.OpenTimestampTicks),
              bar.CloseTimestamp.AddTicks(bar.CloseTimestampTicks));
}
}
