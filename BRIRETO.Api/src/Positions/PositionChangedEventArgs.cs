/*
 * Event data for a position change: the owning account and the affected contract position, both
 * stored as given.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Positions
{
    public sealed class PositionChangedEventArgs: GFApiEventArgs
    {
        public PositionChangedEventArgs(IAccount account, IPosition contractPosition)
        {
            Account = account;
            ContractPosition = contractPosition;
        }

        public IAccount Account { get; }
        public IPosition ContractPosition { get; }
    }
}
