/*
 * Presents an indicator as a data series, and holds no bar data of its own. The count, the indexer
 * and plot validity all read the indicator's Result and Close arrays on each call. The bar type is
 * fixed once, at construction, by mapping the indicator's current timeframe unit to a period type.
 * Dispose only raises a flag. GetTradingDayFromLocal moves a time back to the previous calendar
 * day when it falls at or before the contract's session start on that date.
 */
using System;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using IndicatorBase = BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    public class Bars : Charts.TimeSeries.HistoryTimeSeries, IDataSeries
    {
        private readonly IndicatorBase _indicator;
        public bool Disposed { get; private set; }
        public BarsType BarsType { get; set; }
        #region IDisposable

        public Bars(IndicatorBase indicator)
        {
            _indicator = indicator;
            BarsType = new BarTypeInternal(indicator.CurrentTimeframe);
        }

        public void Dispose()
        {
            Disposed = true;
        }

        #endregion IDisposable

        public int Count
        {
            get { return _indicator.Result.Length; }
        }

        public double this[int barsAgo]
        {
            get
            {
                return _indicator.Close[barsAgo];
            }
        }

        /// <summary>
        /// A bar index counts as plottable while it is below the current length of the indicator's
        /// Result array.
        /// </summary>
        public bool IsValidPlot(int barIdx)
        {
            return _indicator.Result.Length > barIdx;
        }

        /// <summary>
        /// Example: with a contract start time of 17:00, a time of 16:30 maps to the previous day
        /// and 17:30 maps to the same date. With no contract info the cutoff is midnight, so only a
        /// time of exactly midnight moves back a day.
        /// </summary>
        public DateTime GetTradingDayFromLocal(DateTime time)
        {
            DateTime nYdayTime = time.Date;

            var contract = _indicator.ContractInfo;
            if (contract != null)
            {
                nYdayTime = nYdayTime + contract.StartTime;
            }

            if (nYdayTime >= time) return time.Date.AddDays(-1);
            return time.Date;
        }
    }


    public abstract class BarsType : ICloneable
    {
        public PeriodType PeriodType { get; private set; }

        protected BarsType(PeriodType periodType)
        {
            PeriodType = periodType;
        }

        public abstract object Clone();

        public abstract bool IsIntraday { get; }
    }

    internal class BarTypeInternal : BarsType
    {
        /// <summary>
        /// The period type is computed here from the timeframe and has a private setter, so it does
        /// not follow later timeframe changes.
        /// </summary>
        public BarTypeInternal(Timeframe timeframe) : base(ConvertTimeframeToPeriodType(timeframe))
        { }

        /// <summary>
        /// Hours map to Minute, so hourly bars also count as intraday.
        /// </summary>
        public override bool IsIntraday => (PeriodType == PeriodType.Tick || PeriodType == PeriodType.Second || PeriodType == PeriodType.Minute);
        public override object Clone()
        {
            // A shallow copy is enough because the only state is the PeriodType value.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Minutes and hours both become Minute, and any unit not listed falls back to Custom0.
        /// </summary>
        private static PeriodType ConvertTimeframeToPeriodType(Timeframe timeframe)
        {
            switch (timeframe.Unit)
            {
                case BarUnit.Ticks:
                    return PeriodType.Tick;
                case BarUnit.SecondBar:
                    return PeriodType.Second;
                case BarUnit.Minutes:
                case BarUnit.Hours:
                    return PeriodType.Minute;
                case BarUnit.Days:
                    return PeriodType.Day;
                case BarUnit.WeeklyBar:
                    return PeriodType.Week;
                case BarUnit.MonthlyBar:
                    return PeriodType.Month;
                case BarUnit.Range:
                    return PeriodType.Range;
                default:
                    return PeriodType.Custom0;
            }
        }
    }
}
