/*
 * Raises a trader error with the ITrader and a message string.
 */
using BRIRETO.Api.Traders;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseTraderErrorEvent
    {
        void Raise(ITrader trader, string message);
    }
}
