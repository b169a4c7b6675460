/*
 * Handles a PriceAuthChallengeMsg received on the price connection and returns nothing.
 */
using BRIRETO.Api.Msgs.Price.Received.Connection;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal interface IProcessPriceAuthChallenge
    {
        void Process(PriceAuthChallengeMsg msg);
    }
}
