/*
 * Static holder for the client that Initialize sets and PriceResolver reads.
 */
using BRIRETO.Api;

namespace BRIRETO.Clients.AutoX
{
    static class Global
    {
        public static ITalriTia Client
        {
            get;
            set;
        }
    }
}
