/*
 * Event data for a trader error: the trader involved and its message text, both stored unchecked.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Traders
{
    public sealed class TraderErrorEventArgs : GFApiEventArgs
    {
        public TraderErrorEventArgs(ITrader trader, string message)
        {
            Trader = trader;
            Message = message;
        }

        public ITrader Trader { get; }
        public string Message { get; }
    }
}
