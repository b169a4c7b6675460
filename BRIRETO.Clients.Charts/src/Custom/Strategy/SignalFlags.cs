/*
 * When a strategy order is to be filled: on this bar's close, at the next bar's open (an order
 * whose price refers to the next bar), or at a price taken on the entry's bar (at$).
 */
namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    public enum SignalFlags
    {
        None = 0,
        ThisBarOnClose = 1,
        OpenNextBar = 2,
        AnchorOnEntry = 3
    }
}
