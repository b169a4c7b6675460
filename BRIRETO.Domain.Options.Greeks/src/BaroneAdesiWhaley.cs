/*
 * Prices American options with a Barone-Adesi-Whaley style quadratic approximation and builds
 * greeks by correcting a European Black-Scholes result. Calculate gets the price from the private
 * Calculate, which prices a put by swapping underlying and strike in the call routine. That
 * routine finds the critical price with Kc, an iterative solver, and adds an early-exercise
 * premium to the Black-Scholes call price below it. The Black-Scholes greeks are then kept and
 * corrected, or overwritten in the exercise region, and rho comes from a finite difference of
 * CalculatePrice.
 */
using System;

namespace BRIRETO.Domain.Options.Greeks
{
    public class BaroneAdesiWhaley : OptionModel
    {
        /// <summary>
        /// Built with false, so its rho is the strike-based spot value rather than -T times price;
        /// every European price and starting greek here comes from this one instance.
        /// </summary>
        private readonly BlackScholes _blackScholes = new BlackScholes(false);

        public override GreekData Calculate(OptionData option, double interestRate, double costOfCarry)
        {
            // if there's no known vol, don't try
            if (double.IsNaN(option.Volatility))
            {
                return new GreekData();
            }

            // T is in years to expiry; for a put the strike and underlying swap places, and the
            // critical price comes back through Sk.
            var T = (option.ExpirationUtc - GetNow()).TotalDays / DaysPerYear;
            var T2 = option.IsPut
                         ? Calculate(option.Strike, option.UnderlyingPrice, T, interestRate, costOfCarry,
                                     option.Volatility, out var Sk)
                         : Calculate(option.UnderlyingPrice, option.Strike, T, interestRate, costOfCarry,
                                     option.Volatility, out Sk);

            // get a dummied Black-Scholes result
            var data = _blackScholes.Calculate(option, interestRate, costOfCarry);
            // With no Black-Scholes greeks to correct, an empty result is returned even though T2
            // may hold a price.
            if (data == null || data.IsEmpty)
            {
                return new GreekData();
            }
            data.TheoreticalPrice = T2;

            // At or beyond the critical price the option counts as exercised at once: delta is ±1
            // and the rest are zero. Sk is NaN when the b >= r shortcut was taken, and every
            // comparison with NaN is false, so that case goes to the else branch.
            if ((option.IsPut && option.UnderlyingPrice <= Sk)
                || (!option.IsPut && option.UnderlyingPrice >= Sk))
            {
                data.Delta = option.IsPut ? -1 : 1;
                data.Gamma = 0;
                data.Vega = 0;
                data.Theta = 0;
                data.Rho = 0;
            }
            else
            {
                // d1 is measured at the critical price Sk; N and m give q2 for puts or q1 for
                // calls, and the premium A·(S/Sk)^q is differentiated once for delta and twice for
                // gamma and added to the European values.
                var d1 = (System.Math.Log(Sk / option.UnderlyingPrice) + 0.5 * option.Volatility * option.Volatility * T) / (option.Volatility * System.Math.Sqrt(T));
                var N = 2.0 * interestRate / (option.Volatility * option.Volatility);
                var m = 1.0 - System.Math.Exp(-interestRate * T);
                if (option.IsPut)
                {
                    var q2 = 0.5 * (1.0 - System.Math.Sqrt(1.0 + 4.0 * N / m));

                    var A2 = (1.0 - System.Math.Exp(-interestRate * T) * Math.CumulativeNormalDistribution(-d1)) * (Sk / q2);

                    data.Delta += A2 * q2 * System.Math.Pow(option.UnderlyingPrice, q2 - 1.0) / System.Math.Pow(Sk, q2);
                    data.Gamma += A2 * q2 * (q2 - 1.0) * System.Math.Pow(option.UnderlyingPrice, q2 - 2.0) / System.Math.Pow(Sk, q2);
                }
                else
                {
                    var q1 = 0.5 * (1.0 + System.Math.Sqrt(1.0 + 4.0 * N / m));

                    var A1 = (1.0 - System.Math.Exp(-interestRate * T) * Math.CumulativeNormalDistribution(d1)) * (Sk / q1);

                    data.Delta += A1 * q1 * System.Math.Pow(option.UnderlyingPrice, q1 - 1.0) / System.Math.Pow(Sk, q1);
                    data.Gamma += A1 * q1 * (q1 - 1.0) * System.Math.Pow(option.UnderlyingPrice, q1 - 2.0) / System.Math.Pow(Sk, q1);
                }

                // Central difference: the price with the rate bumped by +0.01 minus the price with
                // it bumped by -0.01, halved and multiplied by 100; the carry is bumped with the
                // rate unless it is zero, where it stays 0.
                data.Rho =
                    (CalculatePrice(
                        option.UnderlyingPrice,
                         option.Strike,
                         T,
                         option.Volatility,
                         option.IsPut,
                         interestRate + 0.01,
                         System.Math.Abs(costOfCarry) < Double.Epsilon ? 0.0 : costOfCarry + 0.01)
                     -
                     CalculatePrice(
                         option.UnderlyingPrice,
                         option.Strike,
                         T,
                         option.Volatility,
                         option.IsPut,
                         interestRate - 0.01,
                         System.Math.Abs(costOfCarry) < Double.Epsilon ? 0.0 : costOfCarry - 0.01)) / 2 * 100;
            }

            // These scalings apply to both branches, so the rho from the difference above is
            // multiplied by 100 once more here; Cleanup then turns NaN or infinite values into
            // null.
            data.Vega *= 100;
            data.Theta *= 100;
            data.Rho *= 100;
            data.Gamma /= 100;
            data.Cleanup();
            return data;
        }

        /// <summary>
        /// Uses the same put-as-call swap as Calculate; the critical price is discarded.
        /// </summary>
        internal override double? CalculatePrice(double underlying, double strike, double timeToExpiration, double volatility, bool isPut, double interestRate, double costOfCarry)
        {
            return isPut
                ? Calculate(strike, underlying, timeToExpiration, interestRate, costOfCarry, volatility, out var Sk)
                : Calculate(underlying, strike, timeToExpiration, interestRate, costOfCarry, volatility, out Sk);
        }

        /// <summary>
        /// S and X are the call's underlying and strike, already swapped for puts; r is the rate, b
        /// the carry and v the volatility. A null result comes only from a null Black-Scholes
        /// price.
        /// </summary>
        private double? Calculate(double S, double X, double T, double r, double b, double v, out double Sk)
        {
            Sk = double.NaN;
            // if cost of carry b >= interest rate r, this is basically a european call ok to use black
            if (b >= r)
            {
                return _blackScholes.CalculatePrice(S, X, T, v, false, r, b);
            }
            // N, m and q2 set the exponent of the premium; m divides by 1 − e^(−rT), so T must be
            // positive for a finite value.
            Sk = Kc(X, T, r, b, v);
            var N = 2.0 * b / (v * v);
            var m = 2.0 * r / (v * v * (1.0 - System.Math.Exp(-r * T)));
            var q2 = (-(N - 1.0) + System.Math.Sqrt(((N - 1.0) * (N - 1.0)) + 4 * m)) / 2.0;
            var d1 = (System.Math.Log(Sk / X) + (b + v * v / 2.0) * T) / (v * System.Math.Sqrt(T));
            var A2 = (1.0 - System.Math.Exp((b - r) * T) * Math.CumulativeNormalDistribution(d1)) * (Sk / q2);

            // Below the critical price the value is the European call plus the premium
            // A2·(S/Sk)^q2; at or above it the value is the intrinsic S − X.
            if (S < Sk)
            {
                var first = _blackScholes.CalculatePrice(S, X, T, v, false, r, b);
                var second = A2 * System.Math.Pow(S / Sk, q2);

                if (!first.HasValue)
                {
                    return null;
                }
                return first + second;
            }
            return S - X;
        }

        /// <summary>
        /// Finds the critical underlying price where early exercise begins. It seeds k from the
        /// perpetual bound defK1 = X/(1 − 1/q2k), then repeats a Newton-style update until k − X
        /// differs from the European price plus premium by at most 0.0001.
        /// </summary>
        private double Kc(double X, double T, double r, double b, double v)
        {
            var sqrtT = System.Math.Sqrt(T);
            var m = 2.0 * r / (v * v);
            var N = 2.0 * b / (v * v);
            const double epsilon = 0.0001;
            var q2k = (-(N - 1.0) + System.Math.Sqrt(((N - 1.0) * (N - 1.0)) + 4 * m)) / 2.0;
            // Example: q2k = 2 gives defK1 = X/(1 − 0.5) = 2X, and defK2 sets how far the seed k
            // moves from X toward that bound.
            var defK1 = X / (1.0 - (1.0 / q2k));
            var defK2 = (-(b * T + 2.0 * v * sqrtT) * X / (defK1 - X));
            var k = X + (defK1 - X) * (1.0 - System.Math.Exp(defK2));

            var m2 = 2.0 * r / (v * v * (1.0 - System.Math.Exp(-r * T)));
            var d1 = (System.Math.Log(k / X) + (b + v * v / 2.0) * T) / (v * sqrtT);
            var q2u = (-(N - 1.0) + System.Math.Sqrt(((N - 1.0) * (N - 1.0)) + 4 * m2)) / 2.0;

            var si = k - X;
            var LHS = _blackScholes.CalculatePrice(k, X, T, v, false, r, b) ?? double.NaN;
            var RHS = (1.0 - System.Math.Exp((b - r) * T) * Math.CumulativeNormalDistribution(d1)) * k / q2u;
            var d12 = (System.Math.Exp((b - r) * T) * Math.CumulativeNormalDistribution(d1) * (1.0 - 1.0 / q2u) + (1.0 - (System.Math.Exp((b - r) * T) * Math.NormalDensity(d1)) / (v * sqrtT)) / q2u);

            var i = 0;
            // i++ < 25 lets the body run at most 25 times. If LHS is NaN because the Black-Scholes
            // price was null, the comparison is false, so the loop stops and k is returned
            // unchanged.
            while (System.Math.Abs(si - (LHS + RHS)) > epsilon && i++ < 25)
            {
                k = (X + LHS + RHS - d12 * k) / (1.0 - d12);
                d1 = (System.Math.Log(k / X) + (b + v * v / 2.0) * T) / (v * sqrtT);
                si = k - X;
                LHS = _blackScholes.CalculatePrice(k, X, T, v, false, r, b) ?? double.NaN;
                RHS = (1.0 - System.Math.Exp((b - r) * T) * Math.CumulativeNormalDistribution(d1)) * k / q2u;
                d12 = (System.Math.Exp((b - r) * T) * Math.CumulativeNormalDistribution(d1) * (1.0 - 1.0 / q2u) + (1.0 - (System.Math.Exp((b - r) * T) * Math.NormalDensity(d1)) / (v * sqrtT)) / q2u);
            }
            // Without convergence the seed value is returned instead of the last iterate.
            if (System.Math.Abs(si - (LHS + RHS)) > epsilon)
            {
                return X + (defK1 - X) * (1.0 - System.Math.Exp(defK2));
            }

            return k;
        }
    }
}
