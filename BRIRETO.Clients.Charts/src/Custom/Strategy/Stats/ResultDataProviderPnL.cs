/*
 * Turns a sequence of trades into one chart point per trade that passes the filter. The point's
 * time is the trade's close or, for an open trade, now. The plotted value is raw PnL, adjusted
 * PnL, or their running totals, chosen by the PnLPresentation given at construction. The static
 * CamelFormat is also used to label the hour-distribution provider.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.Charts.Custom.Strategy.Stats
{
    class ResultDataProviderPnL : IResultDataProvider
    {
        /// <summary>
        /// Formats a value through a shared CamelFormatter instance. It then rejoins the "Pn L"
        /// split back into "PnL".
        /// </summary>
        internal static string CamelFormat<T>(T val)
        {
            return Singleton<CamelFormatter<T>>.Instance.Format(val).Replace("Pn L", "PnL");
        }

        public enum PnLPresentation
        {
            PnL,
            AdjustedPnL,
            CumPnL,
            AdjustedCumPnL
        }

        private readonly PnLPresentation Data;

        /// <summary>
        /// With no argument, the provider plots the raw PnL of each trade.
        /// </summary>
        public ResultDataProviderPnL()
            : this(PnLPresentation.PnL)
        {
        }

        public ResultDataProviderPnL(PnLPresentation data)
        {
            Data = data;
        }

        public override string ToString()
        {
            return Name;
        }

        public string Name
        {
            get { return CamelFormat(Data); }
        }

        #region IResultDataProvider Members

        public IEnumerable<KeyValuePair<DateTime, double>> GetData(Predicate<ITrade> filter, IEnumerable<ITrade> trades)
        {
            // GetData is an iterator, so these totals restart from zero each time the result is
            // enumerated. They follow the order of trades.
            var cumPnL = 0.0;
            var adjCumPnL = 0.0;
            foreach (var trade in trades)
            {
                if (filter(trade))
                {
                    // Both totals grow for every trade that passes the filter, whatever Data is.
                    // Trades that fail the filter add nothing to the cumulative series.
                    cumPnL += trade.PnL;
                    adjCumPnL += trade.AdjustedPnL;
                    var tmpVal = 0.0;
                    switch (Data)
                    {
                        case PnLPresentation.PnL:
                            tmpVal = trade.PnL;
                            break;
                        case PnLPresentation.AdjustedPnL:
                            tmpVal = trade.AdjustedPnL;
                            break;
                        case PnLPresentation.CumPnL:
                            tmpVal = cumPnL;
                            break;
                        case PnLPresentation.AdjustedCumPnL:
                            tmpVal = adjCumPnL;
                            break;
                    }
                    // Open trades are stamped with the current time, so repeated enumerations can
                    // give them different X values.
                    var d = trade.Closed ? trade.CloseTimestamp : DateTime.Now;
                    yield return new KeyValuePair<DateTime, double>(d, tmpVal);
                }
            }
        }

        public bool DateProvided
        {
            // Keys are real trade timestamps, unlike the hour-index keys of the distribution
            // provider.
            get { return true; }
        }

        public SeriesChartType Style
        {
            get { return SeriesChartType.Point; }
        }

        #endregion
    }
}
