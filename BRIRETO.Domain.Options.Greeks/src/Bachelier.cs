/*
 * Prices options with a normal-distribution formula: CalculatePrice works on underlying, strike
 * and volatility scaled up by 100, and Calculate takes the base class's result, divides delta and
 * gamma by 100 and replaces rho with minus the time to expiry times the theoretical price.
 */
using System;

namespace BRIRETO.Domain.Options.Greeks
{
    public class Bachelier : OptionModel
    {
        public override GreekData Calculate(OptionData option, double interestRate, double costOfCarry)
        {
            var data = base.Calculate(option, interestRate, costOfCarry);

            var delta = data.Delta;
            delta /= 100;
            data.Delta = delta;

            var gamma = data.Gamma;
            gamma /= 100;
            data.Gamma = gamma;

            // Time is in years, from the base class's GetNow and DaysPerYear, negated, so for
            // example T = 0.5 and a price of 2 give rho = -1.
            var days = -((option.ExpirationUtc - GetNow()).TotalDays / DaysPerYear);
            var price = data.TheoreticalPrice;
            data.Rho = days * price;

            return data;
        }

        internal override double? CalculatePrice(double underlying, double strike, double timeToExpiration, double volatility, bool isPut, double interestRate, double costOfCarry)
        {
            // All three inputs are multiplied by 100, so the returned price is in those scaled
            // units.
            underlying *= 100.0;
            strike *= 100.0;
            volatility *= 100.0;

            var sqrt = System.Math.Sqrt(timeToExpiration);
            // deltaX is (S − K)/(σ√T); the put uses -deltaX so both branches share the same
            // density term.
            var deltaX = (underlying - strike) / (volatility * sqrt);
            return isPut
                ? (strike - underlying) * Math.CumulativeNormalDistribution(-deltaX) + volatility * sqrt * Math.NormalDensity(deltaX)
                : (underlying - strike) * Math.CumulativeNormalDistribution(deltaX) + volatility * sqrt * Math.NormalDensity(deltaX);
        }
    }
}
