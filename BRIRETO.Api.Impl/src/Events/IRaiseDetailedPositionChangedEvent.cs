/*
 * Raises a detailed position change for an account and position.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Positions;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseDetailedPositionChangedEvent
    {
        void Raise(IAccount account, IPosition contractPosition);
    }
}
