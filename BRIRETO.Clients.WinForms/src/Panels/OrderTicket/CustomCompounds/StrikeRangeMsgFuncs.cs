/*
 * Supplies a strike range spanning the whole double range, the same unbounded range
 * SuggestedStrikePolicy falls back to.
 */
using BRIRETO.Api.Msgs;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    public static class StrikeRangeMsgFuncs
    {
        public static StrikeRange Default => new StrikeRange(double.MinValue, double.MaxValue);
    }
}
