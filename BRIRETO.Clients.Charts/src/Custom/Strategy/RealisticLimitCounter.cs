/*
 * Holds a tick count and a volume total for one order.
 */
namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    internal class RealisticLimitCounter
    {
        public int Ticks;
        public long Volume;
    }
}
