/*
 * Bundles what an indicator's Recalculate needs: the input series, the result columns, the stock
 * data, the half-open bar range from Start to End, the change mode and an optional
 * custom-indicator context. Every constructor feeds into the seven-argument one, and a single
 * result Series is wrapped in a SimpleSeriesArray. Apply copies values computed elsewhere into the
 * result columns over that range.
 */
using System;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.TimeSeries.Simple;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    public class RecalculateArg
    {
        private readonly int _end;

        public RecalculateArg(Series Input, ISeriesArray Result, StockArray Stock, int Start, int End, DataChangedMode Mode) : this(Input,
            Result, Stock, Start, End, Mode, null)
        {
        }

        /// <summary>
        /// Reuses everything from another argument except the range, so a calculation can rerun
        /// over other bars and write into the same result array.
        /// </summary>
        public RecalculateArg(RecalculateArg arg, int start, int end) : this(arg.Input, arg.RArray, arg.Stock, start, end, arg.Mode,
            arg.Context)
        {
        }

        public RecalculateArg(Series Input, Series Result, StockArray Stock, int Start, int End, DataChangedMode Mode) : this(Input,
            new SimpleSeriesArray(Result), Stock, Start, End, Mode, null)
        {
        }

        public RecalculateArg(Series Input, Series Result, StockArray Stock, int Start, int End, DataChangedMode Mode,
            CustomIndicatorInternal context) : this(Input, new SimpleSeriesArray(Result), Stock, Start, End, Mode, context)
        {
        }

        public RecalculateArg(Series Input, ISeriesArray Result, StockArray Stock, int Start, int End, DataChangedMode Mode, CustomIndicatorInternal context)
        {
            this.Input = Input;
            RArray = Result;
            this.Stock = Stock;
            this.Start = Start;
            this._end = End;
            this.Mode = Mode;
            Context = context;
        }

        public Series Input { get; }

        public ISeriesArray RArray { get; }

        public DataChangedMode Mode { get; }

        public CustomIndicatorInternal Context { get; }

        /// <summary>
        /// Virtual so a derived argument can report a different range, and Apply reads these
        /// properties rather than the stored field.
        /// </summary>
        public virtual int Start { get; }

        public virtual int End => _end;

        public StockArray Stock { get; }

        /// <summary>
        /// The first result column, the one single-series indicators write to.
        /// </summary>
        public Series Result
        {
            get
            {
                return RArray[0];
            }
        }

        public Series Open => Stock.Open;

        public Series High => Stock.High;

        public Series Low => Stock.Low;

        public Series Close => Stock.Close;

        public Series Volume => Stock.Volume;

        /// <summary>
        /// Copies only as many subseries as both arrays have, so a three-column result and a
        /// two-column source copy two.
        /// </summary>
        public void Apply(ISeriesArray iResultArray)
        {
            var subCount = Math.Min(RArray.SubseriesCount, iResultArray.SubseriesCount);
            for (var subseries = 0; subseries < subCount; subseries++)
                Apply(RArray[subseries], iResultArray[subseries]);
        }

        /// <summary>
        /// Copies indices Start up to End - 1 in direct order, and values outside that range stay
        /// untouched.
        /// </summary>
        private void Apply(Series dest, Series source)
        {
            for (var i = Start; i < End; i++) 
                dest[i, SeriesOrder.Direct] = source[i, SeriesOrder.Direct];
        }

        public void Apply(Series iResultArray)
        {
            Apply(RArray[0], iResultArray);
        }

        public override string ToString()
        {
            return Resources.Localize("{0} Start: {1}, End: {2}, Mode: {3}", GetType(), Start, _end, Mode);
        }
    }
}
