/*
 * Raises an average position change for an account and position. updateRevision defaults to true,
 * so a caller must pass false explicitly.
 */
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Positions;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseAvgPositionChangedEvent
    {
        void Raise(Account account, Position contractPosition, bool updateRevision = true);
    }
}
