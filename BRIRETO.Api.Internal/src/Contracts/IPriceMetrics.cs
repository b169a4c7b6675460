/*
 * Has reports whether a metric type is present; Get returns a non-nullable DateTime for that type.
 */
using BRIRETO.Api.Values.Subscriptions;
using System;

namespace BRIRETO.Api.Internal.Contracts {
    public interface IPriceMetrics {
        bool Has(PriceMetricType type);
        DateTime Get(PriceMetricType type);
    }
}
