/*
 * Wraps a recalculation argument so that its input, stock and result series are EL.Runtime
 * Limited* objects that share an up_limit. Step moves up_limit on all three together and narrows
 * Start and End to one bar. UpdateOriginals repoints the wrappers at a new argument's series.
 */
using LanguageExt;

using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom
{
    internal class LimitedRecalculateArg : RecalculateArg
    {
        private int up_limit;

        public LimitedRecalculateArg(RecalculateArg arg)
            : base(
                new EL.Runtime.LimitedSeries(arg.Input, 0),
                new EL.Runtime.LimitedSeriesArray(arg.RArray, 0),
                new EL.Runtime.LimitedStockSeries(arg.Stock, 0),
                0,
                1,
                DataChangedMode.None)
        {

        }

        public LimitedRecalculateArg(Series Input, ISeriesArray Result, StockArray Stock, int Start, int End, DataChangedMode Mode)
        : base(Input, Result, Stock, Start, End, Mode)
         {

        }

        /// <summary>
        /// Step(5) sets every up_limit to 5, so Start is 5 and End is 6.
        /// </summary>
        internal void Step(int i)
        {
            Input.up_limit = i;
            Stock.up_limit = i;
            RArray.up_limit = i;
            up_limit = i;
        }

        public override int Start => up_limit;
        public override int End => up_limit + 1;

        /// <summary>
        /// These casts yield null unless the constructor received Limited* objects, and Step and
        /// UpdateOriginals need them to be non-null.
        /// </summary>
        public EL.Runtime.LimitedSeries Input => base.Input as EL.Runtime.LimitedSeries;
        public EL.Runtime.LimitedStockSeries Stock => base.Stock as EL.Runtime.LimitedStockSeries;
        public EL.Runtime.LimitedSeriesArray RArray => base.RArray as EL.Runtime.LimitedSeriesArray;

        internal void UpdateOriginals(RecalculateArg arg)
        {
            Input.SetOriginal(arg.Input);
            Stock.SetOriginal(arg.Stock);
            RArray.SetOriginal(arg.RArray);
        }

    }
}
