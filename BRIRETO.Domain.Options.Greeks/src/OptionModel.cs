/*
 * Prices an option and estimates its Greeks by finite differences, using a pricing formula that
 * subclasses supply, and finds implied volatility by bisection. Calculate reprices the option with
 * small bumps to the underlying, time, volatility and rates, then turns the price differences into
 * each Greek. Time to expiration is in years, counted from GetNow and divided by DaysPerYear. Both
 * are static and can be replaced.
 */
using System;

namespace BRIRETO.Domain.Options.Greeks {
    public abstract class OptionModel {
        /// <summary>
        /// The result may be null, and null carries through the lifted arithmetic in Calculate, so
        /// the Greek that depends on it is also null.
        /// </summary>
        internal abstract double? CalculatePrice(double underlying, double strike, double timeToExpiration, double volatility, bool isPut, double interestRate, double costOfCarry);
        public static double DaysPerYear = 365.0;
        public static Func<DateTime> GetNow = () => DateTime.UtcNow;

        public virtual GreekData Calculate(OptionData option, double interestRate, double costOfCarry) {
            // The implied volatility search sets NaN when it fails, so such options get an empty
            // GreekData.
            if(double.IsNaN(option.Volatility)) {
                return new GreekData();
            }
            // For example, 73 days to expiration gives 73 / 365 = 0.2 years.
            var days = ( option.ExpirationUtc - GetNow() ).TotalDays / DaysPerYear;
            var tv = CalculatePrice(option.UnderlyingPrice, option.Strike, days, option.Volatility, option.IsPut, interestRate, costOfCarry);
            var tvup = CalculatePrice(option.UnderlyingPrice + 0.01, option.Strike, days, option.Volatility, option.IsPut, interestRate, costOfCarry);
            var tvdown = CalculatePrice(option.UnderlyingPrice - 0.01, option.Strike, days, option.Volatility, option.IsPut, interestRate, costOfCarry);
            var g = new GreekData {
                TheoreticalPrice = tv
            };
            // These are central differences with a 0.01 step on each side. Delta divides by the
            // 0.02 spread, and Gamma divides by the step squared, 0.0001.
            g.Delta = ( tvup - tvdown ) / 0.02;
            g.Gamma = ( tvup - ( 2 * tv ) + tvdown ) / 0.0001;
            // Theta has a floor of 1 day
            g.Theta = days > 1.0 / DaysPerYear
                   // this is the default calc off prior day
                   ? CalculatePrice(option.UnderlyingPrice, option.Strike, days - ( 1.0 / DaysPerYear ), option.Volatility, option.IsPut, interestRate, costOfCarry) - tv
                   // we can't look back less than a day, so we calc off a tiny time to expiration to estimate
                   : CalculatePrice(option.UnderlyingPrice, option.Strike, 0.00001, option.Volatility, option.IsPut, interestRate, costOfCarry) - tv;
            var tvvolup = CalculatePrice(option.UnderlyingPrice, option.Strike, days, option.Volatility + 0.01, option.IsPut, interestRate, costOfCarry);
            var tvvoldown = CalculatePrice(option.UnderlyingPrice, option.Strike, days, option.Volatility - 0.01, option.IsPut, interestRate, costOfCarry);
            // The bumps are plus and minus 0.01 volatility, so halving the difference gives the
            // price change for each 0.01 of volatility.
            g.Vega = ( tvvolup - tvvoldown ) / 2;
            // A zero cost of carry stays zero. Any other value moves up and down together with the
            // interest rate.
            var tvratesup = CalculatePrice(
                option.UnderlyingPrice, option.Strike, days, option.Volatility, option.IsPut, interestRate + 0.01, System.Math.Abs(costOfCarry) < double.Epsilon ? 0 : costOfCarry + 0.01);

            var tvratesdown = CalculatePrice(option.UnderlyingPrice, option.Strike, days, option.Volatility, option.IsPut, interestRate - 0.01, System.Math.Abs(costOfCarry) < double.Epsilon ? 0 : costOfCarry - 0.01);
            g.Rho = ( tvratesup - tvratesdown ) / 2 * 100;
            g.Cleanup();
            return g;
        }

        public Double? CalculatePrice(OptionData option, double interestRate, double costOfCarry) {
            return CalculatePrice(option.UnderlyingPrice, option.Strike, ( option.ExpirationUtc - GetNow() ).TotalDays / DaysPerYear, option.Volatility, option.IsPut, interestRate,
                                  costOfCarry);
        }

        public void CalculateMarketImpliedVolatility(
            OptionData data, double targetPrice, double interestRate, double costOfCarry) {
            // https://en.wikipedia.org/wiki/Bisection_method
            // the bounds of implied volatility are 0.001% to 500% in percentage terms
            var volMin = 0.00001; // 1e-5
            var volMax = 5d;
            Double? newPrice = null;
            // Each pass halves the range. After 25 passes, a range of about 5 narrows to roughly
            // 1.5e-7. A price below the target raises the lower bound.
            for(var i = 0; i < 25; i++) {
                data.Volatility = ( volMin + volMax ) * 0.5;
                newPrice = CalculatePrice(data, interestRate, costOfCarry);
                // A null price makes this comparison false, so volMax is lowered.
                if(targetPrice > newPrice) {
                    volMin = data.Volatility;
                }
                else {
                    volMax = data.Volatility;
                }
            }

            // A final price more than 0.0001 away from the target marks the volatility as NaN.
            if(newPrice == null || System.Math.Abs(newPrice.Value - targetPrice) >= 0.0001) {
                data.Volatility = double.NaN;
            }
        }
    }
}
