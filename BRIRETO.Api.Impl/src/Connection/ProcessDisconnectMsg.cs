/*
 * Turns server disconnect messages into disconnection contexts on the order or price connection
 * state machine. The reason picks the context: DuplicateLogin gives an admin disconnection and any
 * other reason gives a login rejection that carries that reason. Only the order server's
 * AlreadyLoggedIn message also records which user clients are already logged in.
 */
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Users.Sessions;
using OrderDisconnectMsg = BRIRETO.Api.Msgs.Order.Received.Connection.DisconnectMsg;
using PriceDisconnectMsg = BRIRETO.Api.Msgs.Price.Received.Connection.DisconnectMsg;
using BRIRETO.Api.Values.Users;
using System.Linq;

namespace BRIRETO.Api.Impl.Connection
{
    class ProcessDisconnectMsg : IProcessDisconnectMsg
    {
        private readonly IOrderConnectionStateMachine _orderConnectionStateMachine;
        private readonly IPriceConnectionStateMachine _priceConnectionStateMachine;
        private readonly IProcessLoggedInUserClients _processLoggedInUserClients;

        public ProcessDisconnectMsg(IOrderConnectionStateMachine orderConnectionStateMachine, IPriceConnectionStateMachine priceConnectionStateMachine, IProcessLoggedInUserClients processLoggedInUserClients)
        {
            _orderConnectionStateMachine = orderConnectionStateMachine;
            _priceConnectionStateMachine = priceConnectionStateMachine;
            _processLoggedInUserClients = processLoggedInUserClients;
        }

        public void ProcessOrder(OrderDisconnectMsg msg)
        {
            // The state machine is told first, before the logged-in client list is filled.
            Process(_orderConnectionStateMachine, msg.Reason);

            if (msg.Reason == FailReason.AlreadyLoggedIn)
            {
                // Entries are passed through NotNull before the list is built.
                _processLoggedInUserClients.Fill(msg.LoggedInUserClients.NotNull().ToList());
            }
        }

        public void ProcessPrice(PriceDisconnectMsg msg)
        {
            // Price disconnects carry no logged-in client list, so only the state machine is
            // updated.
            Process(_priceConnectionStateMachine, msg.Reason);
        }

        static void Process(IConnectionStateMachine connectionStateMachine, FailReason reason)
        {
            if (reason == FailReason.DuplicateLogin)
            {
                // DuplicateLogin is the only reason mapped to an admin disconnection.
                connectionStateMachine.OnDisconnect(new AdminDisconnectionContext());
            }
            else
            {
                // Every other reason, including AlreadyLoggedIn, becomes a login rejection that
                // keeps the reason.
                connectionStateMachine.OnDisconnect(new LoginRejectedDisconnectionContext(reason));
            }
        }
    }
}
