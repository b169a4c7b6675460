using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Internal.Contracts;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Metrics
{
    /// <summary>
    ///     Timestamps of a quote's price metrics, one per PriceMetricType (by its number); a default time means none.
    /// </summary>
    internal class PriceMetrics
    {
        private readonly IReadOnlyList<DateTime> _timestamps;

        public PriceMetrics(PriceMetricsMsg msg)
        {
            _timestamps = msg.Timestamps.NotNull().ToList();
        }

        public bool Has(PriceMetricType type)
            => (int)type >= 0 && (int)type < _timestamps.Count && _timestamps[(int)type] != default(DateTime);

        public DateTime Get(PriceMetricType type) => Has(type) ? _timestamps[(int)type] : default(DateTime);
    }

    internal class ApiPriceMetrics : IPriceMetrics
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
