/*
 * Least-squares curve fits over a window of samples. RegAnalyze keeps the window size and a copy
 * of the data, and computes fit error and correlation from a subclass's y. LinearAnalyze fits a
 * line; ParabolicAnalyze fits a parabola and adds an extremum, a sensitivity estimate and a static
 * test run. Both fits place the abscissa T at -WindowSize/2 and count upward, so odd powers of T
 * sum to zero for odd window sizes. Call Setup first, because it precomputes the T power sums,
 * then Analyze with an array of at least WindowSize entries. y and derivative take an index
 * counted from 0 and shift it into that centered T.
 */
using System;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;

namespace BRIRETO.Clients.Charts.Utils
{
    public class LinearAnalyze : RegAnalyze
    {
        /// <summary>
        /// Sum of T² over the centered window; it depends only on the window size, so Setup
        /// computes it once.
        /// </summary>
        private int _sumTT;

        public override void Setup(int windowSize)
        {
            base.Setup(windowSize);
            _sumTT = 0;
            a0 = 0;
            a1 = 0;
            // For example, window 5 gives T from -2 to 2 and _sumTT = 4+1+0+1+4 = 10; integer
            // division makes window 4 run from -2 to 1.
            var T = -windowSize/2;
            for (var j = 0; j < windowSize; j++)
            {
                _sumTT += T*T;
                T++;
            }
        }

        /// <summary>
        /// With ΣT = 0, the two normal equations separate: a0 is the mean, which is the fitted
        /// value at T = 0, and a1 = ΣT·y / ΣT². Only data[0..WindowSize-1] are read.
        /// </summary>
        public override void Analyze(double[] data)
        {
            base.Analyze(data);
            double sumYY = 0;
            double sumYT = 0;
            var T = -WindowSize/2;
            for (var j = 0; j < WindowSize; j++)
            {
                sumYY += data[j];
                sumYT += T*data[j];
                T++;
            }

            a0 = sumYY/WindowSize;
            // With window size 1, both sumYT and _sumTT are 0, so a1 is NaN.
            a1 = sumYT/(_sumTT);
        }

        public double a0
        {
            get;
            private set;
        }

        public double a1
        {
            get;
            private set;
        }

        /// <summary>
        /// Maps an index into centered T; for example, window 5 and i = 4 give T = 2, and the
        /// result is a0 + 2·a1.
        /// </summary>
        public override double y(double i)
        {
            i -= WindowSize/2;
            return a0 + a1*i;
        }

        /// <summary>
        /// A line's slope is constant, so shifting x does not change the result.
        /// </summary>
        public override double derivative(double x)
        {
            x -= WindowSize/2;
            return a1;
        }
    }

    internal static class Maths
    {
        public static double Sqr(double a) => a*a;
    }

    public class ParabolicAnalyze : RegAnalyze
    {
        /// <summary>
        /// Static mode fields read by the private Test helper; the public Test sets them before
        /// each run.
        /// </summary>
        private static SensitivityFunc _testFunc;
        private static SensitivityEnd _testEnd;

        private double _fA0;
        private double _fA1;
        private double _fA2;
        /// <summary>
        /// ΣT² and ΣT⁴ over the centered window, filled by Setup and shared by Analyze and
        /// Sensitivity.
        /// </summary>
        private long _nSumTT;
        private long _nSumT4;

        /// <summary>
        /// Runs each of the four sample shapes once for every combination of SensitivityEnd and
        /// SensitivityFunc values, storing the combination in the static fields first.
        /// </summary>
        public static void Test()
        {
            var Tests = new TestFunc[] {TestHor, TestLine, TestAfterPeak, TestBeforePeak};
            foreach (var t in Tests)
            {
                foreach (SensitivityEnd end in Enum.GetValues(typeof(SensitivityEnd)))
                {
                    _testEnd = end;
                    foreach (SensitivityFunc func in Enum.GetValues(typeof(SensitivityFunc)))
                    {
                        _testFunc = func;
                        t();
                    }
                }
            }
        }

        /// <summary>
        /// Fits the data, estimates k with the last three points treated as unknown, overwrites
        /// those points from k, then fits again and locates the extremum.
        /// </summary>
        private static void Test(double[] data)
        {
            var pa = new ParabolicAnalyze();
            pa.Setup(data.Length);
            pa.Analyze(data);

            // With 13 samples the known window is 10, so indices 10 to 12 are rewritten.
            var knownWindow = data.Length - 3;

            var k = pa.Sensitivity(_testFunc, _testEnd, knownWindow);
            var knwwEnd = data[knownWindow - 1];

            var ii = 1;
            // Linear mode rises by k per step (knwwEnd + k, + 2k, + 3k); Jump mode sets all three
            // points to knwwEnd + k.
            for (var i = knownWindow; i < data.Length; i++)
            {
                if (_testFunc == SensitivityFunc.Linear)
                    data[i] = knwwEnd + ii*k;
                else
                    data[i] = knwwEnd + k;
                ii++;
            }

            pa.Analyze(data);

            k = pa.Sensitivity(_testFunc, _testEnd, knownWindow);
            var e = pa.Extreme();
            // Extreme returns a centered T, so 6 − e is the distance from the vertex to the last
            // sample, and data[Length − endEdge − 1] is the sample at the vertex; the range check
            // keeps that index between 0 and 12.
            var endEdge = data.Length/2 - e;

            if (endEdge < data.Length && endEdge > -1)
            {
                var lastY = data[data.Length - (int) endEdge - 1];
                var FirstY2 = data[0];
            }
        }

        private static void TestHor()
        {
            var data = new double[13];
            for (var i = 0; i < data.Length; i++)
                data[i] = 1;
            Test(data);
        }

        private static void TestLine()
        {
            var data = new double[13];
            for (var i = 0; i < data.Length; i++)
                data[i] = 1 + i*0.1;
            Test(data);
        }

        /// <summary>
        /// Upward parabola with its minimum at T = -1, which is index 5.
        /// </summary>
        private static void TestAfterPeak()
        {
            var data = new double[13];
            var T = -data.Length/2;
            for (var i = 0; i < data.Length; i++)
            {
                data[i] = Maths.Sqr(T + 1)*0.1 + 1;
                T++;
            }
            Test(data);
        }

        /// <summary>
        /// Downward parabola whose peak at T = 10 lies past the window end at T = 6, so the samples
        /// only rise.
        /// </summary>
        private static void TestBeforePeak()
        {
            var data = new double[13];
            var T = -data.Length/2;
            for (var i = 0; i < data.Length; i++)
            {
                data[i] = -Maths.Sqr(T - 10)*0.01 + 1;
                T++;
            }
            Test(data);
        }

        /// <summary>
        /// For example, window 5 gives ΣT² = 10 and ΣT⁴ = 16+1+0+1+16 = 34.
        /// </summary>
        public override void Setup(int windowSize)
        {
            base.Setup(windowSize);
            _nSumTT = _nSumT4 = 0;
            _fA0 = _fA1 = 0;
            var T = -windowSize/2;
            for (var j = 0; j < windowSize; j++)
            {
                var tt = T*T;
                _nSumTT += tt;
                _nSumT4 += tt*tt;
                T++;
            }
        }

        public override void Analyze(double[] data)
        {
            base.Analyze(data);
            var sumYY = 0.0;
            var sumYT = 0.0;
            var sumYT2 = 0.0;
            var T = -WindowSize/2;
            for (var j = 0; j < WindowSize; j++)
            {
                sumYY += data[j];
                var Yn = T*data[j];
                sumYT += Yn;
                sumYT2 += T*Yn;
                T++;
            }

            // Odd powers of T sum to zero, so a1 separates out just as in the linear fit.
            _fA1 = sumYT/_nSumTT;
            // The two terms reduce to a2 = (S2·Σy − n·ΣT²y)/(S2² − n·S4), with S2 = ΣT² and S4 =
            // ΣT⁴; for example, window 3 and data 1, 0, 1 give (4 − 6)/(4 − 6) = 1.
            _fA2 = (sumYY/(1.0*_nSumTT - (1.0*_nSumT4)/_nSumTT*WindowSize)) -
                   1/((_nSumTT*1.0/sumYT2)*(_nSumTT*1.0/WindowSize) - (1.0*_nSumT4)/sumYT2);
            // From Σy = n·a0 + a2·ΣT², so a2 must already be set; in the window-3 example a0 = (2
            // − 2)/3 = 0.
            _fA0 = (sumYY - _fA2*_nSumTT)/WindowSize;
        }

        public double a0() => _fA0;

        public double a1() => _fA1;

        public double a2() => _fA2;

        /// <summary>
        /// Derivative of a0 + a1·T + a2·T² once x is shifted into centered T.
        /// </summary>
        public override double derivative(double x)
        {
            x -= WindowSize/2;
            return a1() + (2*a2()*x);
        }

        /// <summary>
        /// Evaluates a0 + a1·T + a2·T² in nested form.
        /// </summary>
        public override double y(double i)
        {
            i -= WindowSize/2;
            return a0() + (a1() + a2()*i)*i;
        }

        /// <summary>
        /// The vertex comes back as a centered T; add WindowSize/2 to get an index. The large value
        /// returned when a2 is 0 falls outside Test's range check.
        /// </summary>
        public double Extreme()
        {
            if (a2() != 0)
                return -a1()/(2*a2());
            return 100000; //infinity
        }

        /// <summary>
        /// Treats the first KnownWindow samples as known and the rest as continuing from the last
        /// known value, either by k per step (Linear) or by one jump of k (Jump). It returns k
        /// built from centered moments of both parts. Analyze must run first, and KnownWindow must
        /// be between 1 and WindowSize so that Data[KnownWindow - 1] exists.
        /// </summary>
        public double Sensitivity(SensitivityFunc func, SensitivityEnd end, int KnownWindow)
        {
            var UnknownWindow = WindowSize - KnownWindow;
            var N = KnownWindow;
            // For window 13, PeakAtThis with KnownWindow 10 gives T = -7 + 10 = 3; any other end
            // gives T = 7.
            var T = 0;
            if (end == SensitivityEnd.PeakAtThis)
                T = -(WindowSize + 1)/2 + KnownWindow;
            else
                T = (WindowSize + 1)/2;

            var LastY = Data[KnownWindow - 1];

            double sumTT = _nSumTT;
            double sumT4 = _nSumT4;
            var _2WT = 2*T*sumTT;
            var Xn2 = sumTT*_nSumTT - WindowSize*sumT4;
            double sumX = 0;
            double sumXT = 0;
            double sumXT2 = 0;
            double sumYT2 = UnknownWindow*LastY;

            // The same t carries on into the unknown loop, so those points continue the centered
            // positions from KnownWindow − WindowSize/2.
            var t = -WindowSize/2;
            for (var i = 0; i < N; i++)
            {
                sumX += Data[i];
                sumXT += Data[i]*t;
                sumXT2 += Data[i]*t*t;
                t++;
            }

            double tempX = 0;
            double tempXT = 0;
            double tempXT2 = 0;
            double tempYT2 = 0;

            // The temp sums hold the coefficients of k; the LastY terms, including those added to
            // sumXT2, belong to the part without k.
            if (func == SensitivityFunc.Linear)
            {
                var ii = 1;
                for (var i = 0; i < UnknownWindow; i++)
                {
                    tempX += ii;
                    tempXT += ii*t;
                    tempYT2 += LastY*t;
                    sumXT2 += LastY*t*t;
                    tempXT2 += ii*t*t;
                    t++;
                    ii++;
                }
            }
            else if (func == SensitivityFunc.Jump)
            {
                tempX = UnknownWindow;
                for (var i = 0; i < UnknownWindow; i++)
                {
                    tempXT += t;
                    tempYT2 += LastY*t;
                    sumXT2 += LastY*t*t;
                    tempXT2 += t*t;
                    t++;
                }
            }

            // nom gathers the terms without k and denom the coefficients of k, so the result is
            // the k that makes nom + k·denom zero.
            var nom = _2WT*sumTT*(sumX + sumYT2) - _2WT*WindowSize*sumXT2 +
                      Xn2*(sumXT + tempYT2);
            var denom = Xn2*tempXT + _2WT*sumTT*tempX - _2WT*WindowSize*tempXT2;
            return -nom/denom;
        }

        private delegate void TestFunc();
    }

    /// <summary>
    /// Base for window fits: Setup stores WindowSize, Analyze keeps its own copy of the data so
    /// later changes by the caller do not reach Data, and subclasses supply y and derivative over
    /// indices 0 to WindowSize-1.
    /// </summary>
    public abstract class RegAnalyze
    {
        protected int WindowSize;
        /// <summary>
        /// Starts as an empty array rather than null; EstimateError, Correlation and Sensitivity
        /// index into it, so they need Analyze first.
        /// </summary>
        protected double[] Data = new double[0];

        public abstract double y(double i);

        public abstract double derivative(double x);

        public virtual void Setup(int windowSize) => WindowSize = windowSize;

        public virtual void Analyze(double[] data) => Data = (double[]) data.Clone();

        /// <summary>
        /// Root-mean-square residual over the first windowSize samples; for example, residuals 1,
        /// -1, 0 and 0 give sqrt(2/4) ≈ 0.707. A windowSize of 0 gives 0/0, which is NaN.
        /// </summary>
        public double EstimateError(int windowSize)
        {
            var dis = 0.0;
            for (var j = 0; j < windowSize; j++)
                dis += Maths.Sqr(Data[j] - y(j));

            return Math.Sqrt(dis/windowSize);
        }

        public double EstimateError() => EstimateError(WindowSize);

        /// <summary>
        /// Correlation of samples with fitted values: the summators supply both means and standard
        /// deviations, and the covariance is summed here and divided by WindowSize.
        /// </summary>
        public double Correlation()
        {
            var dsY0 = new StdDevSummator();
            var dsY1 = new StdDevSummator();
            dsY0.Start(0, WindowSize);
            dsY1.Start(0, WindowSize);
            for (var i = 0; i < WindowSize; i++)
            {
                dsY0.Add(i, Data[i]);
                dsY1.Add(i, y(i));
            }

            var averageY0 = dsY0.Average;
            var averageY1 = dsY1.Average;

            var result = 0.0;


            for (var i = 0; i < WindowSize; i++)
                result += (Data[i] - averageY0)*(y(i) - averageY1);
            result /= WindowSize;

            return result/(dsY0.StdDev*dsY1.StdDev);
        }
    }
}
