/*
 * Computes summary statistics over a series of doubles. LinearRegStats fits a line with
 * LinearAnalyze and keeps its a0, a1, error estimate and correlation. SharpeStats averages the
 * values with a StdDevSummator and scales the mean and standard deviation by an annualizing factor
 * to form a Sharpe ratio.
 */
using System;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.Strategy.Stats
{
    class LinearRegStats
    {
        public readonly double Correlation;
        public readonly double Mean;
        public readonly double MeanSquareError;
        public readonly double Slope;

        public LinearRegStats(double[] values)
        {
            var l = new LinearAnalyze();
            var length = values.Length;
            // An even count is cut by one before Setup, so 10 values give a length of 9.
            if ((length & 1) == 0)
            {
                --length;
            }
            // With fewer than three usable values, every field keeps its default of zero.
            if (length > 2)
            {
                l.Setup(length);
                l.Analyze(values);
                Mean = l.a0;
                Slope = l.a1;
                MeanSquareError = l.EstimateError();
                Correlation = l.Correlation();
            }
        }
    }

    class SharpeStats
    {
        public readonly double Mean;
        public readonly double SD;
        public readonly double Sharpe;

        public SharpeStats(double[] values, double AnnualizedK)
        {
            var summator = new StdDevSummator();
            summator.Start(0, values.Length);
            for (var i = 0; i < values.Length; ++i)
            {
                summator.Add(i, values[i]);
            }
            // The mean scales by K and the deviation by its square root. With K = 252, a mean of
            // 0.001 and an SD of 0.01, this gives 0.252, about 0.1587 and a Sharpe of about 1.59.
            Mean = summator.Average * AnnualizedK;
            SD = summator.StdDev * Math.Sqrt(AnnualizedK);
            // If SD is zero, this double division gives infinity or NaN rather than throwing.
            Sharpe = Mean / SD;
        }

        public override string ToString()
        {
            return String.Format("Mean: {0:f4}, SD: {1:f4}, Sharpe: {2:f4}", Mean, SD, Sharpe);
        }
    }
}
