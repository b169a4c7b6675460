/*
 * What the back-test statistics are built over (SubStats: the values themselves, their return
 * rates or log return rates), and the series a performance chart plots from a list of trades.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;

namespace BRIRETO.Clients.Charts.Custom.Strategy.Stats
{
    enum SharpeMode
    {
        Values,
        ReturnRate,
        LogReturnRate
    }

    /// <summary>One presentation of a trade list: points by date (or by hour) in a chart style.</summary>
    interface IResultDataProvider
    {
        string Name { get; }
        bool DateProvided { get; }
        SeriesChartType Style { get; }
        IEnumerable<KeyValuePair<DateTime, double>> GetData(Predicate<ITrade> filter, IEnumerable<ITrade> trades);
    }
}
