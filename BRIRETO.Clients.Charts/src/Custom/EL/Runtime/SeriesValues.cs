/*
 * Value of a series some bars ago, as the hand-ported built-in functions read it (Price.val(Length),
 * Range.val()).
 */
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    internal static class SeriesValues
    {
        public static double val(this Series series, double barsAgo = 0) => series[(int)barsAgo, SeriesOrder.Back];
    }
}
