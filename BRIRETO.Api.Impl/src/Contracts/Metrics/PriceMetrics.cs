using System;
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Metrics
{
    /// <summary>Timestamps of a quote's price metrics, indexed by <see cref="PriceMetricType"/>; an absent one is missing or MinValue.</summary>
    internal class PriceMetrics
    {
        private readonly IReadOnlyList<DateTime> _timestamps;

        public PriceMetrics(PriceMetricsMsg msg)
        {
            _timestamps = msg.Timestamps ?? new List<DateTime>();
        }

        public bool Has(PriceMetricType type)
        {
            var i = (int) type;
            return i >= 0 && i < _timestamps.Count && _timestamps[i] != DateTime.MinValue;
        }

        public DateTime Get(PriceMetricType type) => Has(type) ? _timestamps[(int) type] : DateTime.MinValue;
    }

    internal class ApiPriceMetrics : BRIRETO.Api.Internal.Contracts.IPriceMetrics
    {
        private readonly PriceMetrics _backing;

        public ApiPriceMetrics(PriceMetrics backing)
        {
            _backing = backing;
        }

        public bool Has(PriceMetricType type) => _backing.Has(type);

        public DateTime Get(PriceMetricType type) => _backing.Get(type);
    }
}
