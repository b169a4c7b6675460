/*
 * Converts a received TicksMsg into a list of domain Tick values, one per TickMsg, copying the
 * timestamp, price, bid, ask and volume; ToList materializes the result in message order.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Subscriptions.Ticks;
using static BRIRETO.EnumerableTExtensions;

namespace BRIRETO.Api.Impl.Subscriptions.Ticks
{
    static class CreateTicks
    {
        public static IReadOnlyList<Tick> ToDomain(TicksMsg ticksMsg)
        {
            return
                ticksMsg.Ticks.NotNull().Select(ToDomain).ToList();
        }

        static Tick ToDomain(Msgs.Subscriptions.TickMsg tickMsg)
        {
            return new Tick(tickMsg.TimestampUtc, tickMsg.Price, tickMsg.BidPrice, tickMsg.AskPrice, tickMsg.Volume);
        }
    }
}
