/*
 * Numerical helpers for the models: the standard normal density, a cumulative normal made from a
 * rational approximation near the center and a continued fraction in the tail, and a bivariate
 * cumulative normal made from a fixed weighted sum plus the product of two univariate values.
 * Inside this namespace the class name hides System.Math, which is why the other files write
 * System.Math for library calls.
 */
using System;

namespace BRIRETO.Domain.Options.Greeks
{
    internal static class Math
    {
        /// <summary>
        /// 4·acos(0) equals 2π, so RT2PI is √(2π) and RSQRT2PI is its reciprocal, the normal
        /// density's constant.
        /// </summary>
        private static readonly double RT2PI = System.Math.Sqrt(4.0 * System.Math.Acos(0.0));
        private static readonly double RSQRT2PI = 1.0 / System.Math.Sqrt(4.0 * System.Math.Acos(0.0));

        internal static double NormalDensity(double x)
        {
            return System.Math.Exp(x * x * -0.5) * RSQRT2PI;
        }

        private const double Split = 7.07106781186547;

        private const double N0 = 220.206867912376;
        private const double N1 = 221.213596169931;
        private const double N2 = 112.079291497871;
        private const double N3 = 33.912866078383;
        private const double N4 = 6.37396220353165;
        private const double N5 = 0.700383064443688;
        private const double N6 = 0.0352624965998911;

        private const double M0 = 440.413735824752;
        private const double M1 = 793.826512519948;
        private const double M2 = 637.333633378831;
        private const double M3 = 296.564248779674;
        private const double M4 = 86.7807322029461;
        private const double M5 = 16.064177579207;
        private const double M6 = 1.75566716318264;
        private const double M7 = 0.0883883476483184;

        /// <summary>
        /// Works on z = |x| to compute the upper tail p = P(Z &gt; z), then uses symmetry. Example:
        /// x = 0 gives es = 1 and n/d = N0/M0 = 0.5 exactly, so the result is 0.5.
        /// </summary>
        internal static double CumulativeNormalDistribution(double x)
        {
            var z = System.Math.Abs(x);
            var p = 0.0;

            // Beyond 37 the tail stays 0, so the result is exactly 0 or 1; a NaN input also fails
            // this test and returns 1.
            if (z <= 37.0)
            {
                var es = System.Math.Exp(-z * z / 2.0);
                // Below Split the tail is es times a ratio of two polynomials in z, evaluated in
                // Horner form.
                if (z < Split)
                {
                    var n = (((((N6 * z + N5) * z + N4) * z + N3) * z + N2) * z + N1) * z + N0;
                    var d = ((((((M7 * z + M6) * z + M5) * z + M4) * z + M3) * z + M2) * z + M1) * z + M0;

                    p = es * n / d;
                }
                else
                {
                    // Above Split a continued fraction in z replaces the polynomial ratio.
                    var f = z + 1.0 / (z + 2.0 / (z + 3.0 / (z + 4.0 / (z + 0.65))));
                    p = es / (RT2PI * f);
                }
            }
            // For x ≤ 0 the tail is the answer, since P(Z ≤ −z) = P(Z > z); for positive x it is 1
            // − p.
            return x <= 0.0 ? p : 1 - p;
        }

        /// <summary>
        /// Only row 2 of W is read, by CumulativeNormalDistributionKsi, and each weight is used for
        /// two terms.
        /// </summary>
        private static readonly double[,] W =
            {
        { 0.17132449237917, 0.360761573048138, 0.46791393457269, 0, 0, 0, 0, 0, 0, 0 },
        { 0.0471753363865118, 0.106939325995318, 0.160078328543346, 0.203167426723066, 0.233492536538355, 0.249147045813403, 0, 0, 0, 0 },
        { 0.0176140071391521, 0.0406014298003869, 0.0626720483341091, 0.0832767415767048, 0.10193011981724, 0.118194531961518, 0.131688638449177, 0.142096109318382, 0.149172986472604, 0.152753387130726 }
    };

        private static readonly double[,] X =
            {
        { -0.932469514203152, -0.661209386466265, -0.238619186083197, 0, 0, 0, 0, 0, 0, 0 },
        { -0.981560634246719, -0.904117256370475, -0.769902674194305, -0.587317954286617, -0.36783149899818, -0.125233408511469, 0, 0, 0, 0 },
        { -0.993128599185095, -0.963971927277914, -0.912234428251326, -0.839116971822219, -0.746331906460151, -0.636053680726515, -0.510867001950827, -0.37370608871542, -0.227785851141645, -0.0765265211334973 }
    };

        /// <summary>
        /// Bivariate normal value for x and y with correlation rho. Only the sign of rho enters: it
        /// flips every evaluation point and the leading factor, and a rho of 0 counts as negative.
        /// </summary>
        internal static double CumulativeNormalDistributionKsi(double x, double y, double rho)
        {
            var xW = -x;
            var yW = -y;
            var xy = xW * yW;

            // The sign of the rho is important!
            var rhoDouble = rho > 0 ? 1 : -1;

            // xy and xyRiemann are the cross and squared parts of the bivariate exponent; each
            // term below evaluates that exponent at a fixed correlation point and adds it with its
            // weight.
            var xyRiemann = (xW * xW + yW * yW) / 2.0;

            var rhoStart = 0.9045568943023814 * rhoDouble;
            double rhoInc;

            var aks = 0.0;
            rhoInc = 0.7842268667140875 * rhoDouble;
            aks = aks + W[2, 0] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.0031077814876462684 * rhoDouble;
            aks = aks + W[2, 0] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            rhoInc = 0.7759767657954504 * rhoDouble;
            aks = aks + W[2, 1] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.01629399970409187 * rhoDouble;
            aks = aks + W[2, 1] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            rhoInc = 0.7610060150932523 * rhoDouble;
            aks = aks + W[2, 2] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.03968405321502539 * rhoDouble;
            aks = aks + W[2, 2] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            rhoInc = 0.739140215074885 * rhoDouble;
            aks = aks + W[2, 3] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.07269973397324991 * rhoDouble;
            aks = aks + W[2, 3] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            rhoInc = 0.7102323996436618 * rhoDouble;
            aks = aks + W[2, 4] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.11447708818931843 * rhoDouble;
            aks = aks + W[2, 4] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            rhoInc = 0.6742523300826022 * rhoDouble;
            aks = aks + W[2, 5] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.1638627580349172 * rhoDouble;
            aks = aks + W[2, 5] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            rhoInc = 0.6313808519591778 * rhoDouble;
            aks = aks + W[2, 6] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.2194242629722361 * rhoDouble;
            aks = aks + W[2, 6] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            rhoInc = 0.5820908058233093 * rhoDouble;
            aks = aks + W[2, 7] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.2794864832820226 * rhoDouble;
            aks = aks + W[2, 7] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            rhoInc = 0.5271991628012386 * rhoDouble;
            aks = aks + W[2, 8] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.34219864653391824 * rhoDouble;
            aks = aks + W[2, 8] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            rhoInc = 0.46787933456224085 * rhoDouble;
            aks = aks + W[2, 9] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));
            rhoInc = 0.405629246823463 * rhoDouble;
            aks = aks + W[2, 9] * System.Math.Exp((rhoInc * xy - xyRiemann) / (1.0 - rhoInc * rhoInc));

            // The scaled sum is added to the product of the two univariate values, which is the
            // result for independent variables; since -xW equals x, that is
            // CumulativeNormalDistribution(x) times CumulativeNormalDistribution(y).
            return (rhoStart * 0.07957747154594767) * aks + CumulativeNormalDistribution(-xW) * CumulativeNormalDistribution(-yW);
        }

        internal const double Accuracy = 0.0001;
        internal const int MaxIterations = 100;

        private const double LowerBound = 0.00001;
        private const double UpperBound = 10000000000.0;
    }
}
