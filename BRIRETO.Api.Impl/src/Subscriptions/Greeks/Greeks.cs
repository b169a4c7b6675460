using System;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Domain.Options.Greeks;

namespace BRIRETO.Api.Impl.Subscriptions.Greeks
{
    /// <summary>
    /// The greeks of one option contract: implied volatilities from the server (or the client-side calculator)
    /// and the greeks an option model computes from them. <see cref="Fields"/> tells which values are valid.
    /// </summary>
    internal class Greeks : IGreeks
    {
        public GreekFields Fields { get; private set; }
        public double Delta { get; private set; }
        public double Gamma { get; private set; }
        public double Theta { get; private set; }
        public double Vega { get; private set; }
        public double Rho { get; private set; }
        public double TheoreticalPrice { get; private set; }
        public ImpliedVolatilityModel ImpliedVolatilityModel { get; private set; }
        public double MarketImpliedVolatility { get; private set; }
        public DateTime MarketImpliedVolatilityTimestamp { get; private set; }
        public double AskImpliedVolatility { get; private set; }
        public double BidImpliedVolatility { get; private set; }
        public double MarketInterpolatedVolatility { get; private set; }
        public DateTime MarketInterpolatedVolatilityTimestamp { get; private set; }
        public double AskInterpolatedVolatility { get; private set; }
        public double BidInterpolatedVolatility { get; private set; }

        public bool HasAnyField(GreekFields fields) => (Fields & fields) != 0;

        /// <summary>Takes the volatilities the message holds and drops the ones it clears; the others stay.</summary>
        public void Update(ImpliedVolatilityMsg msg)
        {
            ImpliedVolatilityModel = msg.Model;
            var cleared = msg.Cleared;
            MarketImpliedVolatility = Take(msg.Market, cleared, ImpliedVolatilityFields.Market, MarketImpliedVolatility, GreekFields.ImpliedVolatility);
            BidImpliedVolatility = Take(msg.Bid, cleared, ImpliedVolatilityFields.Bid, BidImpliedVolatility);
            AskImpliedVolatility = Take(msg.Ask, cleared, ImpliedVolatilityFields.Ask, AskImpliedVolatility);
            MarketInterpolatedVolatility = Take(msg.MarketInterpolated, cleared, ImpliedVolatilityFields.MarketInterpolated,
                MarketInterpolatedVolatility, GreekFields.MarketInterpolatedVolatility);
            BidInterpolatedVolatility = Take(msg.BidInterpolated, cleared, ImpliedVolatilityFields.BidInterpolated, BidInterpolatedVolatility);
            AskInterpolatedVolatility = Take(msg.AskInterpolated, cleared, ImpliedVolatilityFields.AskInterpolated, AskInterpolatedVolatility);
            if (msg.MarketTimestamp.HasValue)
                MarketImpliedVolatilityTimestamp = msg.MarketTimestamp.Value;
            if (msg.InterpolatedTimestamp.HasValue)
                MarketInterpolatedVolatilityTimestamp = msg.InterpolatedTimestamp.Value;
        }

        /// <summary>Replaces the calculated greeks; a value the data lacks becomes invalid.</summary>
        public void Update(GreekData data)
        {
            Delta = Take(data.Delta, GreekFields.Delta);
            Gamma = Take(data.Gamma, GreekFields.Gamma);
            Theta = Take(data.Theta, GreekFields.Theta);
            Vega = Take(data.Vega, GreekFields.Vega);
            Rho = Take(data.Rho, GreekFields.Rho);
            TheoreticalPrice = Take(data.TheoreticalPrice, GreekFields.TheoreticalPrice);
        }

        private double Take(double? value, ImpliedVolatilityFields cleared, ImpliedVolatilityFields field, double current,
            GreekFields flag = GreekFields.None)
        {
            if (value.HasValue)
                return Take(value, flag);
            if ((cleared & field) == 0)
                return current;
            return Take(null, flag);
        }

        private double Take(double? value, GreekFields flag)
        {
            if (value.HasValue)
                Fields |= flag;
            else
                Fields &= ~flag;
            return value ?? 0;
        }
    }
}
