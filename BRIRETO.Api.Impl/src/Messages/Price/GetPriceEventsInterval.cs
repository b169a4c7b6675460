/*
 * Supplies a fixed 50 millisecond minimum gap between price event processing passes.
 */
using System;

namespace BRIRETO.Api.Impl.Messages.Price
{
    internal class GetPriceEventsInterval : IGetPriceEventsInterval
    {
        public TimeSpan Get()
        {
            return TimeSpan.FromMilliseconds(50);
        }
    }
}
