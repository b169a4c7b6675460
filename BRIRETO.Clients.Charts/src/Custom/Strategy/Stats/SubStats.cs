/*
 * Turns an equity series into named regression and Sharpe statistics. In Values mode the
 * regression sees the raw levels and the Sharpe figures see step-to-step differences. In the
 * return-rate modes both see per-step return rates, or their logs, after 0.05 times the given K
 * has been subtracted from each rate. The static helpers store non-finite results as 0.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Strategy.Stats
{
    class SubStats
    {
        public SubStats(string Name, double[] values, double AnnualizedK, SharpeMode SharpeMode)
        {
            this.Name = Name;
            // Return rates are one element shorter than the input series.
            if (SharpeMode != SharpeMode.Values)
            {
                var rr = GetReturnRate(values);
                // Sub edits the array in place; K = 2 subtracts 0.1 from each rate.
                Sub(ref rr, AnnualizedK * 0.05);
                if (SharpeMode == SharpeMode.LogReturnRate)
                    values = Log(rr);
                else
                    values = rr;
            }
            var nonDiff = values;
            if (SharpeMode == SharpeMode.Values)
            {
                // Differencing needs at least one value; 5, 7, 6 becomes 2, −1.
                var diff = new double[values.Length - 1];
                for (var i = 0; i < values.Length - 1; i++)
                    diff[i] = values[i + 1] - values[i];
                values = diff;
            }
            this.LinearRegStats = new LinearRegStats(nonDiff);
            this.SharpeStats = new SharpeStats(values, 1);
        }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Runs the helpers on a fixed sample and discards every result.
        /// </summary>
        public static void Test()
        {
            var netLiq = new double[] { 5, 2, 5, 6, 7, 3, 8, 9, 10, 5 };
            new SharpeStats(netLiq, 1);
            var rrs = GetReturnRate(netLiq);
            new SharpeStats(rrs, 1);
            var logRets = Log(rrs);
            new SharpeStats(logRets, 1);
            Sub(ref rrs, 1);
            new SharpeStats(rrs, 1);
            Sub(ref rrs, Math.Log(1d));
            new SharpeStats(rrs, 1);
        }
        internal static double[] GetReturnRate(double[] NetLiq)
        {
            var res = new double[NetLiq.Length - 1];
            for (var i = 1; i < NetLiq.Length; i++)
            {
                // 100 followed by 110 gives 0.1; a previous value of 0 gives infinity or NaN,
                // which is stored as 0.
                var rr = NetLiq[i] / NetLiq[i - 1] - 1;
                if (double.IsInfinity(rr) || double.IsNaN(rr))
                    rr = 0;
                res[i - 1] = rr;
            }
            return res;
        }

        internal static double[] Log(double[] return_rates)
        {
            var res = new double[return_rates.Length];
            for (var i = 0; i < return_rates.Length; i++)
            {
                // Computes ln(1 + r): a rate of −1 gives −infinity and a rate below −1 gives NaN,
                // and both are stored as 0.
                var rrl = Math.Log(1 + return_rates[i]);
                if (double.IsInfinity(rrl) || double.IsNaN(rrl))
                    rrl = 0;
                res[i] = rrl;
            }
            return res;
        }

        internal static void Sub(ref double[] return_rates, double p)
        {
            for (int i = 0; i < return_rates.Length; i++)
            {
                return_rates[i] -= p;
            }
        }
        public readonly string Name;
        public readonly SharpeStats SharpeStats;
        public readonly LinearRegStats LinearRegStats;
    }
}
