/*
 * Handles a received PriceLoginResponseMsg; because Process is void, its effects show only as side
 * effects.
 */
using BRIRETO.Api.Msgs.Price.Received.Connection;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal interface IProcessPriceLoginResponse
    {
        void Process(PriceLoginResponseMsg msg);
    }
}
