/*
 * Holds the client instance that the DDE bridge and its table views share.
 */
using BRIRETO.Api;

namespace BRIRETO.Clients.DdeApi
{
    internal static class Global
    {
        public static ITalriTia Client { get; set; }
    }
}
