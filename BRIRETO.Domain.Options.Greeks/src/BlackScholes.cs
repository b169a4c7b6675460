/*
 * Generalized Black-Scholes pricing for European options, with a cost-of-carry term. Calculate
 * derives the price and all greeks from one shared d1 and d2, rescales theta to per day and vega
 * to per volatility percent, and nulls non-finite values. CalculatePrice returns only the price
 * and is what the other models here call. The constructor flag picks which rho formula is used.
 */
using System;

namespace BRIRETO.Domain.Options.Greeks
{
    public class BlackScholes : OptionModel
    {
        /// <summary>
        /// When true, rho stays −T times the price, the futures-style value; when false, each
        /// branch replaces it with the strike-based rho.
        /// </summary>
        public BlackScholes(bool forOptionsOnFutures)
        {
            OptionOnFuture = forOptionsOnFutures;
        }

        private bool OptionOnFuture { get; }

        public override GreekData Calculate(OptionData option, double interestRate, double costOfCarry)
        {
            // if there's no known vol, don't try
            if (double.IsNaN(option.Volatility))
            {
                return new GreekData();
            }

            // Time is in years, measured with the base class's GetNow and DaysPerYear.
            var time = (option.ExpirationUtc - GetNow()).TotalDays / DaysPerYear;
            var sqrtTime = System.Math.Sqrt(time);

            var d1 = (System.Math.Log(option.UnderlyingPrice / option.Strike) + (costOfCarry + 0.5 * option.Volatility * option.Volatility) * time) / (option.Volatility * sqrtTime);
            var d2 = d1 - option.Volatility * sqrtTime;

            var Nd1 = Math.CumulativeNormalDistribution(d1);
            var Nd2 = Math.CumulativeNormalDistribution(d2);
            var nd1 = Math.NormalDensity(d1);

            // order discounts the strike at the rate, and carry = e^((b − r)T) discounts the
            // underlying, so b = r gives carry 1 and b = 0 gives e^(−rT).
            var order = System.Math.Exp(-interestRate * time);
            var carry = System.Math.Exp((costOfCarry - interestRate) * time);

            // The call branch recomputes the same two exponentials held in carry and order.
            var theoreticalPrice = option.IsPut
                                       ? option.Strike * order * (1 - Nd2) -
                                         option.UnderlyingPrice * carry * (1 - Nd1)
                                       : option.UnderlyingPrice * System.Math.Exp((costOfCarry - interestRate) * time) * Nd1 -
                                         option.Strike * System.Math.Exp(-interestRate * time) * Nd2;

            var data = new GreekData() {
                TheoreticalPrice = theoreticalPrice,

                Gamma = nd1 * carry / (option.UnderlyingPrice * option.Volatility * sqrtTime),

                Vega = carry * option.UnderlyingPrice * nd1 * sqrtTime,

                Rho = -time * theoreticalPrice
            };

            if (option.IsPut)
            {
                data.Delta = carry * (Nd1 - 1);
                data.Theta = -(option.UnderlyingPrice * carry * nd1 * option.Volatility / (2.0 * sqrtTime)) + (costOfCarry - interestRate) * option.UnderlyingPrice * carry * (1 - Nd1) + interestRate * option.Strike * order * (1 - Nd2);

                // For spot options the put rho is −K·T·e^(−rT)·N(−d2), since 1 − Nd2 equals
                // N(−d2).
                data.Rho = OptionOnFuture ? data.Rho : -option.Strike * time * order * (1 - Nd2);
            }
            else
            {
                data.Delta = carry * Nd1;
                data.Theta = -(option.UnderlyingPrice * carry * nd1 * option.Volatility / (2.0 * sqrtTime)) - (costOfCarry - interestRate) * option.UnderlyingPrice * carry * Nd1 - interestRate * option.Strike * order * Nd2;

                data.Rho = OptionOnFuture ? data.Rho : option.Strike * time * order * Nd2;
            }

            // convert annual theta to a per calendar day value
            data.Theta /= DaysPerYear;

            // normalize vega to percents
            data.Vega /= 100;

            data.Cleanup();
            return data;
        }

        /// <summary>
        /// Same price formula as Calculate, without the NaN volatility check or greeks; Kc calls it
        /// with trial critical prices as the underlying.
        /// </summary>
        internal override double? CalculatePrice(double underlying, double strike, double timeToExpiration, double volatility, bool isPut, double interestRate, double costOfCarry)
        {
            var sqrtTime = System.Math.Sqrt(timeToExpiration);
            var d1 = (System.Math.Log(underlying / strike) + (costOfCarry + 0.5 * volatility * volatility) * timeToExpiration) / (volatility * sqrtTime);
            var d2 = d1 - volatility * sqrtTime;

            var Nd1 = Math.CumulativeNormalDistribution(d1);
            var Nd2 = Math.CumulativeNormalDistribution(d2);

            return isPut
                ? strike * System.Math.Exp(-interestRate * timeToExpiration) * (1 - Nd2) - underlying * System.Math.Exp((costOfCarry - interestRate) * timeToExpiration) * (1 - Nd1)
                : underlying * System.Math.Exp((costOfCarry - interestRate) * timeToExpiration) * Nd1 - strike * System.Math.Exp(-interestRate * timeToExpiration) * Nd2;
        }
    }
}
