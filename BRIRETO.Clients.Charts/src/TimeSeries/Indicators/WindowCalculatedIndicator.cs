/*
 * Base for indicators computed from the last Window input values. Recalculate keeps a sliding
 * buffer with the newest value at index 0. It passes that buffer to the CalculateWindow override
 * for every bar in the requested range.
 */
using System;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.TimeSeries.Simple;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    public abstract class WindowCalculatedIndicator : PeriodicIndicator
    {
        public override void Recalculate(RecalculateArg arg)
        {
            double[] array = new double[Window];
            // Starts up to Window bars early so the buffer is full again by the time arg.Start is
            // reached.
            int prev = Math.Max(0, arg.Start - Window);
            for (int i = prev; i < arg.End; i++)
            {
                int j = i - prev;
                if (j >= Window)
                {
                    // Сдвигаем
                    for (int k = Window - 1; k > 0; k--)
                    {
                        array[k] = array[k - 1];
                    }
                    j = Window - 1;
                }
                // For example, with Window 3 and inputs a, b, c, d the buffer fills as [_, _, a],
                // [_, b, a], [c, b, a], then shifts to [d, c, b].
                array[Window - j - 1] = arg.Input[i, SeriesOrder.Direct];

                if (arg.Start <= i)
                {
                    double res = double.NaN;
                    // Near bar 0 fewer than Window values exist, so a shorter copy in the same
                    // newest-first order is passed.
                    if (j < Window - 1)
                    {
                        double[] data = new double[j + 1];
                        for (int k = 0; k <= j; k++)
                        {
                            data[j - k] = array[Window - k - 1];
                        }
                        res = CalculateWindow(data, j + 1);
                    }
                    else
                    {
                        // The live buffer itself is passed, so an override that changes it alters
                        // the following windows.
                        res = CalculateWindow(array, j + 1);
                    }
                    arg.RArray[i, 0] = res;
                }
            }
            base.Recalculate(arg);
        }
        /// <summary>
        /// Returns NaN by default; the second argument is the number of valid values in data.
        /// </summary>
        protected virtual double CalculateWindow(double[] data, int Window)
        {
            return double.NaN;
        }
    }
}
