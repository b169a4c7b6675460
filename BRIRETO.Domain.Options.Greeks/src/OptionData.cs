/*
 * Plain input for the models: strike, put or call, volatility, underlying price and UTC expiry.
 */
using System;

namespace BRIRETO.Domain.Options.Greeks
{
    public class OptionData
    {
        public double Strike { get; set; }

        public bool IsPut { get; set; }

        public double Volatility { get; set; }

        public double UnderlyingPrice { get; set; }

        public DateTime ExpirationUtc { get; set; }
    }
}
