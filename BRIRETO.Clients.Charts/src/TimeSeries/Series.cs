/*
 * Abstract base for numeric series indexed by bar, where subclasses supply only the two-argument
 * indexer, Length, Timestamps and Text, and every other member reads through that indexer. Value
 * and the conversions to bool, double, int and StoredColor read only the newest bar. Each
 * arithmetic, comparison and logical operator builds a new FunctionalSeries, ConstFunctionalSeries
 * or ConstSeries from its operands, a lambda and a display format. Comparison and logic lambdas
 * give 1 or 0. The IDataSeries and ITimeSeries members map counts onto Length and bars-ago
 * positions onto the Back order.
 */
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;
using BRIRETO.Clients.Charts.TimeSeries.Functionals;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    public abstract class Series : IDataSeries, ITimeSeries
    {
        /// <summary>
        /// Created on first read of PointStyles with this series as its owner, then reused for
        /// later reads.
        /// </summary>
        PointStyles _pointStyles;
        /// <summary>
        /// Get series shifted by offset.
        /// </summary>
        /// <param name="Offset">Offset value.</param>
        /// <returns></returns>
        public Series this[int Offset] => new OffsetSeries(this, Offset);

        /// <summary>
        /// Index is read according to SeriesOrder: with Back, 0 is the newest bar; with Direct, 0
        /// is the first bar.
        /// </summary>
        public abstract double this[int Index, SeriesOrder SeriesOrder] { get; set; }



        public virtual PointStyles PointStyles
        {
            get { return _pointStyles ?? (_pointStyles = new PointStyles(this)); }
        }

        public abstract int Length { get; }

        /// <summary>
        /// Value of series in last bar.
        /// </summary>
        public double Value
        {
            get { return this[0, SeriesOrder.Back]; }
            set { this[0, SeriesOrder.Back] = value; }
        }
        /// <summary>Returns text with series value.</summary>
        public override string ToString()
        {
            return this.Value.ToString();
        }
        protected internal virtual int ToDirectIndex(int Bar, SeriesOrder SeriesOrder)
        {
            // With Length 10, Back bar 0 maps to 9 and bar 3 to 6. Back bar 12 gives Max(0, -3) =
            // 0, so positions past the start clamp to the first bar, while Direct indices pass
            // through unchecked.
            return SeriesOrder == SeriesOrder.Direct ? Bar : System.Math.Max(0, this.Length - 1 - Bar);
        }
        public static implicit operator bool(Series x)
        {
            // True when the newest value differs from 0 under GFTools.EqualDouble.
            return !GFTools.EqualDouble(x.Value, 0.0);
        }
        public static implicit operator StoredColor(Series x)
        {
            return (StoredColor)x.Value;
        }
        public static bool operator true(Series value)
        {
            // By C# rules, x && y evaluates false(x) ? x : x & y and x || y evaluates true(x) ? x
            // : x | y. Since both operators return false, && always builds s1 & s2 and || always
            // builds s1 | s2.
            return false;
        }
        public static bool operator false(Series value)
        {
            return false;
        }
        public static explicit operator int(Series x)
        {
            // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
            return (int)x.Value;
        }
        public static explicit operator Series(bool x)
        {
            // true becomes a constant 1 and false a constant 0, matching the 1/0 results of the
            // comparison operators.
            return new ConstSeries(x ? 1 : 0);
        }

        public static Series operator -(Series s1, Series s2)
        {
            return new FunctionalSeries(s1, s2, (v1, v2) => v1 - v2, "{0} - {1}");
        }

        public static Series operator +(Series s1, Series s2)
        {
            return new FunctionalSeries(s1, s2, (v1, v2) => v1 + v2, "{0} + {1}");
        }

        public static Series operator *(Series s1, Series s2)
        {
            return new FunctionalSeries(s1, s2, (v1, v2) => v1 * v2, "{0} * {1}");
        }

        public static Series operator /(Series arr1, Series arr2)
        {
            return new FunctionalSeries(arr1, arr2, (v1, v2) => v1 / v2, "{0} / {1}");
        }

        public static Series operator -(Series s, double value)
        {
            return new ConstFunctionalSeries(s, value, (v1, v2) => v1 - v2, "{0} - {1}");
        }

        public static Series operator -(double value, Series s)
        {
            // ConstFunctionalSeries takes the series first and the constant second, so the lambda
            // swaps them to compute value minus series. For 10 - s with s = 3, v2 - v1 gives 7,
            // and the format "{1} - {0}" shows the constant first.
            return new ConstFunctionalSeries(s, value, (v1, v2) => v2 - v1, "{1} - {0}");
        }

        public static Series operator +(Series s, double value)
        {
            return new ConstFunctionalSeries(s, value, (v1, v2) => v1 + v2, "{0} + {1}");
        }

        public static Series operator +(double value, Series s)
        {
            // Addition is commutative, so this reuses the series-plus-constant overload.
            return s + value;
        }

        public static Series operator *(Series s, double value)
        {
            return new ConstFunctionalSeries(s, value, (v1, v2) => v1 * v2, "{0} * {1}");
        }

        public static Series operator *(double value, Series s)
        {
            return s * value;
        }

        public static Series operator /(Series s, double value)
        {
            return new ConstFunctionalSeries(s, value, (v1, v2) => v1 / v2, "{0} / {1}");
        }

        public static Series operator /(double value, Series s)
        {
            // Unlike subtraction, this wraps the constant in a ConstSeries and combines two
            // series, keeping the numerator first.
            return new FunctionalSeries(new ConstSeries(value), s, (v1, v2) => v1 / v2, "{0} / {1}");
        }

        public static implicit operator double(Series s)
        {
            // Only the newest bar is returned; all earlier values are dropped.
            return s.Value;
        }

        public static explicit operator Series(double value)
        {
            return new ConstSeries(value);
        }



        public static explicit operator Series(int value)
        {
            return new ConstSeries(value);
        }



        public static Series operator >(Series s1, Series s2)
        {
            return new FunctionalSeries(s1, s2, (v1, v2) => (v1 > v2) ? 1 : 0, "{0} > {1}");
        }



        public static Series operator >(Series series, double value)
        {
            return new ConstFunctionalSeries(series, value, (v1, v2) => (v1 > v2) ? 1 : 0, "{0} > {1}");
        }

        public static Series operator >(double value, Series series)
        {
            // value > s holds exactly when s < value, so the mirrored overload is reused.
            return series < value;
        }

        public static Series operator <(Series arr1, Series arr2)
        {
            return new FunctionalSeries(arr1, arr2, (v1, v2) => (v1 < v2) ? 1 : 0, "{0} < {1}");
        }

        public static Series operator <(Series series, double value)
        {
            return new ConstFunctionalSeries(series, value, (v1, v2) => (v1 < v2) ? 1 : 0, "{0} < {1}");
        }



        public static Series operator <(double value, Series series)
        {
            return series > value;
        }

        public static Series operator >=(Series s1, Series s2)
        {
            return new FunctionalSeries(s1, s2, (v1, v2) => (v1 >= v2) ? 1 : 0, "{0} >= {1}");
        }

        public static Series operator <=(Series s1, Series s2)
        {
            return new FunctionalSeries(s1, s2, (v1, v2) => (v1 <= v2) ? 1 : 0, "{0} <= {1}");
        }

        public static Series operator &(Series s1, Series s2)
        {
            // Gives 1 only when both values differ from 0 under GFTools.EqualDouble, otherwise 0.
            return new FunctionalSeries(s1, s2, (v1, v2) => (!GFTools.EqualDouble(v1, 0) && !GFTools.EqualDouble(v2, 0)) ? 1 : 0, "{0} & {1}");
        }

        public static Series operator |(Series s1, Series s2)
        {
            return new FunctionalSeries(s1, s2, (v1, v2) => !GFTools.EqualDouble(v1, 0) || !GFTools.EqualDouble(v2, 0) ? 1 : 0, "{0} | {1}");
        }

        public static Series ValuesEqual(Series s1, Series s2)
        {
            // Named methods give 1 where the two values are equal under GFTools.EqualDouble and 0
            // elsewhere.
            return new FunctionalSeries(s1, s2, (v1, v2) => GFTools.EqualDouble(v1, v2) ? 1 : 0, "{0} == {1}");
        }

        public static Series ValuesNotEqual(Series s1, Series s2)
        {
            return new FunctionalSeries(s1, s2, (v1, v2) => GFTools.EqualDouble(v1, v2) ? 0 : 1, "{0} != {1}");
        }



        int IDataSeries.Count => this.Length;
        /// <summary>
        /// barsAgo is read in Back order, so 0 is the newest bar.
        /// </summary>
        double IDataSeries.this[int barsAgo] => this[barsAgo, SeriesOrder.Back];
        /// <summary>
        /// Test if series point can be plot
        /// </summary>
        /// <param name="barIdx">Bar index</param>
        /// <returns>True if series point has value that can be plot. False otherwise</returns>
        /// <remarks>Used by charts to decide whether to plot point or skipped to created "break" in series plotting</remarks>
        bool IDataSeries.IsValidPlot(int barIdx) => !IsEmpty(barIdx);

        public virtual bool IsEmpty(int PointDirectIndex)
        {
            // A NaN value marks a bar as empty.
            return double.IsNaN(this[PointDirectIndex, SeriesOrder.Direct]);
        }

        int ITimeSeries.Count => this.Length;

        /// <summary>
        /// barsAgo is passed to Timestamps unchanged, with no conversion through ToDirectIndex.
        /// </summary>
        System.DateTime ITimeSeries.this[int barsAgo] => Timestamps[barsAgo];

        public abstract ITimeArr Timestamps { get; }
        public abstract string Text { get; }
    }
}
