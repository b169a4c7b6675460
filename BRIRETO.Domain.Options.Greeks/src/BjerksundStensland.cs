/*
 * Prices American options with a Bjerksund-Stensland style two-boundary approximation.
 * CalculatePrice turns a put into a call on swapped inputs with adjusted rate and carry, and
 * CalculateCall does all the pricing. When carry is not below the rate it returns a closed-form
 * European call. Otherwise it builds exercise boundaries I1 and I2 for the periods up to t1 and up
 * to T and combines them through the Phi and Ksi terms, the latter using the bivariate normal in
 * Math. Calculate is not overridden, so calls to it run the base class's version.
 */
using System;

namespace BRIRETO.Domain.Options.Greeks
{
    public class BjerksundStensland : OptionModel
    {
        internal override double? CalculatePrice(double underlying, double strike, double timeToExpiration, double volatility, bool isPut, double interestRate, double costOfCarry)
        {
            // The put becomes a call with underlying and strike swapped, rate r − b and carry −b;
            // for example r = 0.05 and b = 0.02 give a call with r = 0.03 and b = −0.02.
            return isPut
                ? CalculateCall(strike, underlying, timeToExpiration, interestRate - costOfCarry, -costOfCarry, volatility)
                : CalculateCall(underlying, strike, timeToExpiration, interestRate, costOfCarry, volatility);
        }

        protected double CalculateCall(double S, double X, double T, double r, double b, double v)
        {
            // if cost of carry >= interest rate, early exercise is not optimal, and this undershoot
            // by a large amount.
            if (b >= r)
            {
                // Generalized Black-Scholes call with carry b, with d2 written inline as d1 − v√T.
                var d1 = (System.Math.Log(S / X) + (b + 0.5 * v * v) * T) / (v * System.Math.Sqrt(T));
                return S * System.Math.Exp((b - r) * T) * Math.CumulativeNormalDistribution(d1) - X * System.Math.Exp(-r * T) * Math.CumulativeNormalDistribution(d1 - v * System.Math.Sqrt(T));
            }
            // easier to refer to it as v^2
            var vSquare = v * v;

            // B1 is the power of S in the premium; BInfinity = B1/(B1 − 1)·X and B0 = max(X, r/(r
            // − b)·X) are the two ends the boundaries are placed between. For example r = 0.05 and
            // b = 0 give B0 = max(X, X) = X.
            var B1 = 0.5 - b / vSquare + System.Math.Sqrt(System.Math.Pow((b / vSquare - 0.5), 2) + 2.0 * r / vSquare);

            var BInfinity = (B1 / (B1 - 1.0)) * X;
            var B0 = System.Math.Max(X, r / (r - b) * X);

            // t1 = 0.5·(√5 − 1)·T is about 0.618·T. h1 and h2 place I1, for t1, and I2, for T, at
            // B0 + (BInfinity − B0)(1 − e^h), which lies between the two ends when h is negative.
            var t1 = 0.5 * (System.Math.Sqrt(5) - 1.0) * T;

            var h1 = -(b * t1 + 2.0 * v * System.Math.Sqrt(t1)) * (X * X) / ((BInfinity - B0) * B0);
            var h2 = -(b * T + 2.0 * v * System.Math.Sqrt(T)) * (X * X) / ((BInfinity - B0) * B0);

            var I1 = B0 + (BInfinity - B0) * (1.0 - System.Math.Exp(h1));
            var I2 = B0 + (BInfinity - B0) * (1.0 - System.Math.Exp(h2));

            var alpha1 = (I1 - X) * System.Math.Pow(I1, -B1);
            var alpha2 = (I2 - X) * System.Math.Pow(I2, -B1);

            // At or above I2 the call is exercised at once and worth S − X.
            if (S >= I2)
            {
                return (S - X);
            }
            // The sum is alpha2·S^B1 plus Phi terms for the first period and Ksi terms spanning
            // both periods, each weighted by alpha, 1 or X to match its gamma argument of B1, 1 or
            // 0.
            return alpha2 * System.Math.Pow(S, B1) - alpha2 * Phi(S, t1, B1, I2, I2, r, b, v) + Phi(S, t1, 1, I2, I2, r, b, v) - Phi(S, t1, 1, I1, I2, r, b, v) - X * Phi(S, t1, 0, I2, I2, r, b, v) + X * Phi(S, t1, 0, I1, I2, r, b, v) + alpha1 * Phi(S, t1, B1, I1, I2, r, b, v) - alpha1 * Ksi(S, T, B1, I1, I2, I1, t1, r, b, v) + Ksi(S, T, 1, I1, I2, I1, t1, r, b, v) - Ksi(S, T, 1, X, I2, I1, t1, r, b, v) - X * Ksi(S, T, 0, I1, I2, I1, t1, r, b, v) + X * Ksi(S, T, 0, X, I2, I1, t1, r, b, v);
        }

        // NOT THE NORMAL PHI!
        protected static double Phi(double S, double T, double gamma, double h, double i, double r, double b, double v)
        {
            // h enters the log ratio and i the reflected second term with power (i/S)^kappa; kappa
            // matches Ksi's for the same gamma.
            var d1 = -(System.Math.Log(S / h) + (b + (gamma - 0.5) * (v * v)) * T) / (v * System.Math.Sqrt(T));
            var kappa = 2 * b / (v * v) + 2 * gamma - 1;
            var lambda = (-r + gamma * b + 0.5 * gamma * (gamma - 1) * v * v) * T;
            return System.Math.Exp(lambda) * System.Math.Pow(S, gamma) *
                   (Math.CumulativeNormalDistribution(d1) -
                    System.Math.Pow(i / S, kappa) * Math.CumulativeNormalDistribution(d1 - 2 * System.Math.Log(i / S) / (v * System.Math.Sqrt(T))));
        }

        /// <summary>
        /// d1, d3, d5 and d7 use the first period t1 and boundary I1, while d2, d4, d6 and d8 use
        /// the full time T2 and level h; each pair goes into one bivariate normal.
        /// </summary>
        private static double Ksi(double S, double T2, double gamma, double h, double I2, double I1, double t1, double r, double b, double v)
        {
            var vSquare = v * v;
            var d1 = (System.Math.Log(S / I1) + (b + (gamma - 0.5) * vSquare) * t1) / (v * System.Math.Sqrt(t1));
            var d3 = (System.Math.Log(I2 * I2 / (S * I1)) + (b + (gamma - 0.5) * vSquare) * t1) / (v * System.Math.Sqrt(t1));
            var d5 = (System.Math.Log(S / I1) - (b + (gamma - 0.5) * vSquare) * t1) / (v * System.Math.Sqrt(t1));
            var d7 = (System.Math.Log(I2 * I2 / (S * I1)) - (b + (gamma - 0.5) * vSquare) * t1) / (v * System.Math.Sqrt(t1));

            var d2 = (System.Math.Log(S / h) + (b + (gamma - 0.5) * vSquare) * T2) / (v * System.Math.Sqrt(T2));
            var d4 = (System.Math.Log((I2 * I2) / (S * h)) + (b + (gamma - 0.5) * vSquare) * T2) / (v * System.Math.Sqrt(T2));
            var d6 = (System.Math.Log((I1 * I1) / (S * h)) + (b + (gamma - 0.5) * vSquare) * T2) / (v * System.Math.Sqrt(T2));
            var d8 = (System.Math.Log(S * I1 * I1 / (h * I2 * I2)) + (b + (gamma - 0.5) * vSquare) * T2) / (v * System.Math.Sqrt(T2));

            // tau = √(t1/T2) is passed as the correlation, and −tau for the last two terms; only
            // its sign changes the bivariate result.
            var tau = System.Math.Sqrt(t1 / T2);

            var lambda = (-r + gamma * b + 0.5 * gamma * (gamma - 1) * vSquare) * T2;
            var kappa = (2 * b) / (vSquare) + (2 * gamma - 1);

            return System.Math.Exp(lambda) * System.Math.Pow(S, gamma) * (Math.CumulativeNormalDistributionKsi(-d1, -d2, tau) - System.Math.Pow(I2 / S, kappa) * Math.CumulativeNormalDistributionKsi(-d3, -d4, tau) - System.Math.Pow(I1 / S, kappa) * Math.CumulativeNormalDistributionKsi(-d5, -d6, -tau) + System.Math.Pow(I1 / I2, kappa) * Math.CumulativeNormalDistributionKsi(-d7, -d8, -tau));
        }
    }
}
