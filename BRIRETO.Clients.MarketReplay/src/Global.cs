/*
 * Holds the shared client that Key.Contract uses to look up contracts.
 */
using BRIRETO.Api;

namespace BRIRETO.Clients.MarketReplay
{
    internal static class Global
    {
        public static ITalriTia Client { get; set; }
    }
}
