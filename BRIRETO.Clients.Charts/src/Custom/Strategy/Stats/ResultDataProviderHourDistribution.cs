/*
 * Charts filtered trades by the hour of day they closed, with one bar per hour. GetData fills 24
 * buckets with summed adjusted PnL and trade counts. It then yields one value per hour, chosen by
 * the HourDistribution given at construction. Still-open trades count at the current hour.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;

namespace BRIRETO.Clients.Charts.Custom.Strategy.Stats
{
    class ResultDataProviderHourDistribution : IResultDataProvider
    {
        public enum HourDistribution
        {
            SummaryPnL,
            NumberOfTrade,
            AvgPnL
        }

        private readonly HourDistribution Data;

        public ResultDataProviderHourDistribution(HourDistribution Data)
        {
            this.Data = Data;
        }

        public override string ToString()
        {
            return Name;
        }

        public string Name
        {
            // Reuses the PnL provider's camel-case formatter, so the label reads like "Hour Dist.:
            // " followed by the spaced enum name.
            get { return "Hour Dist.: " + ResultDataProviderPnL.CamelFormat(Data); }
        }

        #region IResultDataProvider Members

        public IEnumerable<KeyValuePair<DateTime, double>> GetData(Predicate<ITrade> filter, IEnumerable<ITrade> trades)
        {
            // Indexed by DateTime.Hour, 0 to 23, so every bucket exists even when no trade falls
            // in it.
            var hours = new double[24];
            var count = new int[24];
            foreach (var trade in trades)
            {
                if (filter(trade))
                {
                    // Open trades have no close time yet, so the current clock time places them.
                    var d = trade.Closed ? trade.CloseTimestamp : DateTime.Now;
                    hours[d.Hour] += trade.AdjustedPnL;
                    ++count[d.Hour];
                }
            }
            for (var i = 0; i < 24; ++i)
            {
                var tmpVal = 0.0;
                switch (Data)
                {
                    case HourDistribution.SummaryPnL:
                        tmpVal = hours[i];
                        break;
                    case HourDistribution.NumberOfTrade:
                        tmpVal = count[i];
                        break;
                    case HourDistribution.AvgPnL:
                        // For an hour with no trades this is 0.0 / 0, which gives NaN.
                        tmpVal = hours[i] / count[i];
                        break;
                }
                // FromOADate(i) gives a date i whole days after the OLE Automation base, so the
                // key only carries the hour index. This pairs with DateProvided returning false.
                yield return new KeyValuePair<DateTime, double>(DateTime.FromOADate(i), tmpVal);
            }
        }

        public bool DateProvided
        {
            get { return false; }
        }

        public SeriesChartType Style
        {
            get { return SeriesChartType.Column; }
        }

        #endregion
    }
}
