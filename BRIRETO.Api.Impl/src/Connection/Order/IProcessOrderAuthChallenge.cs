/*
 * Handles an OrderAuthChallengeMsg received on the order connection and returns nothing.
 */
using BRIRETO.Api.Msgs.Order.Received.Connection;

namespace BRIRETO.Api.Impl.Connection.Order
{
    internal interface IProcessOrderAuthChallenge
    {
        void Process(OrderAuthChallengeMsg msg);
    }
}
