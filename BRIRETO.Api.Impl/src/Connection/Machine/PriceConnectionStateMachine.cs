/*
 * Runs the shared connection state machine over the price connection as ServerType.Price, and adds
 * housekeeping for price data.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Price;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Subscriptions;
using BRIRETO.Api.Users;

namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal class PriceConnectionStateMachine : ConnectionStateMachine, IPriceConnectionStateMachine
    {
        public PriceConnectionStateMachine(IPriceConnection priceConnection, IPriceEvents priceEvents, ISubscriptions subscriptions, ISetCurrentUser setCurrentUser)
            : base(priceConnection, setCurrentUser, ServerType.Price)
        {
            // These handlers are added in the constructor, before anyone else can subscribe.
            // Stored price events are cleared on every completed login, and subscriptions are
            // cleared on every disconnect.
            LoginCompleted += priceEvents.Clear;
            Disconnected += _ => { subscriptions.Clear(); };
        }
    }
}
