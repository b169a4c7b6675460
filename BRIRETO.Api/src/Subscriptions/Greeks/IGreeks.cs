using System;
using BRIRETO.Api.Values.Subscriptions;

namespace BRIRETO.Api.Subscriptions.Greeks
{
    public interface IGreeks
    {
        /// <summary>
        /// Gets the option delta. Only valid if the greek fields are valid.
        /// </summary>
        double Delta { get; }

        /// <summary>
        /// Gets the valid fields in the greek (invalid fields have random values).
        /// </summary>
        GreekFields Fields { get; }

        /// <summary>
        /// Gets the option gamma. Only valid if the greek fields are valid.
        /// </summary>
        double Gamma { get; }

        /// <summary>
        /// Gets the implied vol model (black-scholes, normal, emperical etc.).
        /// </summary>
        ImpliedVolatilityModel ImpliedVolatilityModel { get; }

        /// <summary>
        /// Gets the market implied vol in percent (0 - 100) for the option contract.
        /// </summary>
        double MarketImpliedVolatility { get; }
        
        /// <summary>
        /// Gets the time of when the market implied volatility was updated.
        /// </summary>
        DateTime MarketImpliedVolatilityTimestamp { get; }

        /// <summary>
        /// Gets the implied vol in percent (0 - 100) for the option contract's ask price.
        /// </summary>
        double AskImpliedVolatility { get; }
        
        /// <summary>
        /// Gets the implied vol in percent (0 - 100) for the option contract's bid price.
        /// </summary>
        double BidImpliedVolatility { get; }

        /// <summary>
        /// Gets the 'market interpolated volatility'.
        /// </summary>
        double MarketInterpolatedVolatility { get; }

        /// <summary>
        /// Gets the time of when the market interpolated volatility was updated.
        /// </summary>
        DateTime MarketInterpolatedVolatilityTimestamp { get; }

        /// <summary>
        /// Gets the calculated interpolated volatility for the option contract's ask price.
        /// </summary>
        double AskInterpolatedVolatility { get; }
        
        /// <summary>
        /// Gets the calculated interpolated volatility for the option contract's bid price.
        /// </summary>
        double BidInterpolatedVolatility { get; }

        /// <summary>
        /// Gets the option rho. Only valid if the greek fields are valid.
        /// </summary>
        double Rho { get; }

        /// <summary>
        /// Gets the theoretical price of an option contract.
        /// </summary>
        double TheoreticalPrice { get; }

        /// <summary>
        /// Gets the option theta. Only valid if the greek fields are valid.
        /// </summary>
        double Theta { get; }

        /// <summary>
        /// Gets the option vega. Only valid if the greek fields are valid.
        /// </summary>
        double Vega { get; }
    }
}
