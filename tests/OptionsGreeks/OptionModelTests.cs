using System;
using BRIRETO.Domain.Options.Greeks;
using Xunit;

namespace BRIRETO.Tests.OptionsGreeks
{
    public class OptionModelTests
    {
        [Fact]
        public void BlackScholesPriceAndImpliedVolatility()
        {
            var now = new DateTime(2024, 1, 2, 0, 0, 0, DateTimeKind.Utc);
            OptionModel.GetNow = () => now;
            var model = new BlackScholes(false);
            var call = new OptionData { UnderlyingPrice = 100, Strike = 100, Volatility = 0.2, ExpirationUtc = now.AddDays(365) };
            var put = new OptionData { UnderlyingPrice = 100, Strike = 100, Volatility = 0.2, ExpirationUtc = now.AddDays(365), IsPut = true };

            // textbook values for S = K = 100, one year, 20 % volatility, 5 % rate on a stock (carry = rate)
            Assert.Equal(10.4506, model.CalculatePrice(call, 0.05, 0.05).Value, 4);
            Assert.Equal(5.5735, model.CalculatePrice(put, 0.05, 0.05).Value, 4);
            var greeks = model.Calculate(call, 0.05, 0.05);
            Assert.Equal(10.4506, greeks.TheoreticalPrice.Value, 4);
            Assert.Equal(0.6368, greeks.Delta.Value, 4);

            call.Volatility = double.NaN;
            model.CalculateMarketImpliedVolatility(call, 10.4506, 0.05, 0.05);
            Assert.Equal(0.2, call.Volatility, 4);

            // no volatility gives a call worth more than its underlying
            model.CalculateMarketImpliedVolatility(call, 120, 0.05, 0.05);
            Assert.True(double.IsNaN(call.Volatility));
            Assert.True(model.Calculate(call, 0.05, 0.05).IsEmpty);
        }

        [Fact]
        public void AmericanModelsPriceCallsAndTheirTheta()
        {
            var now = new DateTime(2024, 1, 2, 0, 0, 0, DateTimeKind.Utc);
            OptionModel.GetNow = () => now;
            var blackScholes = new BlackScholes(false);
            var bjerksund = new BjerksundStensland();
            var stock = new OptionData { UnderlyingPrice = 100, Strike = 100, Volatility = 0.2, ExpirationUtc = now.AddDays(365) };
            var dayNearer = new OptionData { UnderlyingPrice = 100, Strike = 100, Volatility = 0.2, ExpirationUtc = now.AddDays(364) };

            // on a stock (carry = rate) early exercise never pays, so the American call is the European one
            Assert.Equal(10.4506, bjerksund.CalculatePrice(stock, 0.05, 0.05).Value, 4);
            // theta: the price a day nearer expiration, at the same underlying, less today's
            Assert.Equal(blackScholes.CalculatePrice(dayNearer, 0.05, 0.05).Value - blackScholes.CalculatePrice(stock, 0.05, 0.05).Value,
                bjerksund.Calculate(stock, 0.05, 0.05).Theta.Value, 6);

            // Barone-Adesi and Whaley's table: a call on a future (carry 0), strike 100, 0.1 year, 10 % rate, 15 % volatility, at 110
            var future = new OptionData { UnderlyingPrice = 110, Strike = 100, Volatility = 0.15, ExpirationUtc = now.AddDays(36.5) };
            Assert.Equal(10.01, new BaroneAdesiWhaley().CalculatePrice(future, 0.1, 0).Value, 2);
        }
    }
}
