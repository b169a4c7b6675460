/*
 * Computes the stochastic oscillator. %K places each close within the high-low range of the last
 * PeriodK bars on a 0–100 scale and is optionally averaged over Smooth values. %D averages the
 * last PeriodD %K values. Recalculate keeps a running highest, a running lowest and two running
 * sums as it walks the bars. The private helpers rescan a window only to seed those values or to
 * replace an extreme that has left the window. Changing any period raises a change notification.
 */
using System;
using System.Linq;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Simple;
using BRIRETO.Clients.Charts.Details;
using System.Drawing.Design;
using System.Drawing;
using System.ComponentModel;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Stochastic", "Stoch", "Oscillator", AreaScale.Percent, SourceScale=AreaScale.Stock)]
    public class StochasticIndicator : Indicator
    {
        /// <summary>
        /// Columns of the result array for %K and %D. HighIndex and LowIndex are columns of the
        /// stock array.
        /// </summary>
        private const int KIndex = 0;
        private const int DIndex = 1;
        private const int HighIndex = 0;
        private const int LowIndex = 1;

        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries[]
                {
                    new Details.DataSeries(this, "%K",
                        new Details.ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.Brown)),
                    new Details.DataSeries(this, "%D",
                        new Details.ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.BurlyWood))
                };
            }
        }

        private int _PeriodK = 14;
        private int _PeriodD = 3;
        private int _Smooth = 1;

        [Browsable(true)]
        [DisplayName("%K")]
        [System.ComponentModel.Category("Periods")]
        [XmlSerializable]
        public int PeriodK
        {
            get
            {
                return _PeriodK;
            }
            set
            {
                if (_PeriodK != value)
                {
                    _PeriodK = value;
                    // Only a real change notifies, so assigning the same value causes no
                    // recalculation.
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Browsable(true)]
        [DisplayName("%D")]
        [System.ComponentModel.Category("Periods")]
        [XmlSerializable]
        public int PeriodD
        {
            get
            {
                return _PeriodD;
            }
            set
            {
                if (_PeriodD != value)
                {
                    _PeriodD = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Browsable(true)]
        [DisplayName("Smooth")]
        [System.ComponentModel.Category("Periods")]
        [XmlSerializable]
        public int Smooth
        {
            get
            {
                return _Smooth;
            }
            set
            {
                if (_Smooth != value)
                {
                    _Smooth = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            double highest = double.NaN;
            double lowest = double.NaN;
            double d = 0;
            double dSum = 0;
            // Starts up to Smooth bars before arg.Start so the smoothing sum is warmed up. Those
            // earlier bars are computed but not written.
            int smoothStart = Math.Max(0, arg.Start - Smooth);
            // Holds unsmoothed %K for each processed bar, indexed from smoothStart, so the value
            // leaving the smoothing window can be subtracted.
            double[] smoothArray = new double[arg.End - smoothStart];
            for (int i = smoothStart; i < arg.End; i++)
            {
                // The first bar seeds the extremes with a full scan of the PeriodK bars ending
                // there.
                if (i == smoothStart)
                {
                    highest = GetHighest(arg.Stock, i);
                    lowest = GetLowest(arg.Stock, i);
                }
                else
                {
                    if ((i - PeriodK >= 0))
                    {
                        double releasedHigh = arg.High[i - PeriodK, SeriesOrder.Direct];
                        double releasedLow = arg.Low[i - PeriodK, SeriesOrder.Direct];

                        // The window is rescanned only when the bar dropping out held the current
                        // extreme; otherwise the running value stays correct.
                        if (releasedHigh.EqualDouble(highest))
                        {
                            highest = GetHighest(arg.Stock, i);
                        }
                        if (releasedLow.EqualDouble(lowest))
                        {
                            lowest = GetLowest(arg.Stock, i);
                        }
                    }
                    highest = Math.Max(highest, arg.High[i, SeriesOrder.Direct]);
                    lowest = Math.Min(lowest, arg.Low[i, SeriesOrder.Direct]);
                }
                double close = arg.Close[i, SeriesOrder.Direct];
                // A flat range would divide by zero, so %K falls back to 50. Example: highest 110,
                // lowest 90 and close 105 give (15 / 20) * 100 = 75.
                double k = 50;
                if (highest != lowest)
                {
                    k = (close - lowest) / (highest - lowest) * 100;
                }

                if (Smooth > 0)
                {
                    int indx = i - smoothStart;
                    smoothArray[indx] = k;
                    dSum += k;
                    if (indx - Smooth >= 0)
                    {
                        dSum -= smoothArray[indx - Smooth];
                    }
                    if (i >= arg.Start)
                    {
                        // Divides by the count actually summed, so early bars average fewer
                        // values: with Smooth 3, the first processed bar divides by 1 and the
                        // second by 2.
                        arg.RArray[i, KIndex] = dSum / Math.Min(Smooth, indx + 1);
                    }
                }
                else
                {
                    arg.RArray[i, KIndex] = k;
                }

                if (i == smoothStart)
                {
                    // Seeds the %D sum from the %K column over the PeriodD bars ending at i, which
                    // includes values already stored in the result array.
                    d = GetSum(arg.RArray[KIndex], i);
                }
                else
                {
                    d += arg.RArray[i, KIndex];
                    if (i - PeriodD >= 0)
                    {
                        d -= arg.RArray[i - PeriodD, KIndex];
                    }
                }
                if (i >= arg.Start)
                {
                    // The divisor is capped by the number of bars since index 0, so bar 0 with
                    // PeriodD 3 divides by 1.
                    arg.RArray[i, DIndex] = d / Math.Min(PeriodD, i + 1);
                }
            }
        }

        /// <summary>
        /// Sums the %K column from max(cur - PeriodD + 1, 0) through cur, inclusive.
        /// </summary>
        private double GetSum(Series resultArray, int cur)
        {
            double result = resultArray[cur, SeriesOrder.Direct];
            for (int i = Math.Max(cur - PeriodD + 1, 0); i < cur; i++)
            {
                result += resultArray[i, SeriesOrder.Direct];
            }
            return result;
        }

        /// <summary>
        /// Returns the highest high over the PeriodK bars ending at cur, clipped at index 0.
        /// GetLowest does the same for lows.
        /// </summary>
        private double GetHighest(StockArray inputArray, int cur)
        {
            double result = inputArray[cur, HighIndex];
            for (int i = Math.Max(cur - PeriodK + 1, 0); i < cur; i++)
            {
                result = Math.Max(result, inputArray[i, HighIndex]);
            }
            return result;
        }

        private double GetLowest(StockArray inputArray, int cur)
        {
            double result = inputArray[cur, LowIndex];
            for (int i = Math.Max(cur - PeriodK + 1, 0); i < cur; i++)
            {
                result = Math.Min(result, inputArray[i, LowIndex]);
            }
            return result;
        }
    }
}
