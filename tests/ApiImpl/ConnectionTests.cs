using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Values.Users;
using Xunit;

namespace BRIRETO.Tests.ApiImpl
{
    public class ConnectionTests : LinkedClient
    {
        [Fact]
        public void BothLinksLogInThenTheUserDisconnects()
        {
            Assert.Equal(new[] { "127.0.0.1:9200" }, Order.Opens);
            Assert.Equal(new[] { "127.0.0.1:9201" }, Price.Opens);
            Assert.True(Client.Connection.Aggregate.IsConnecting);

            LogIn();
            Assert.Equal(new[] { "login" }, Events);
            Assert.True(Client.Connection.Aggregate.IsConnected);
            Assert.Equal("demo", Client.Connection.Aggregate.CurrentUser.Name);

            Client.Connection.Aggregate.Disconnect();
            Assert.Equal(new[] { "login", "disconnected ByUser Disconnected by user" }, Events);
            Assert.False(Order.IsOpen || Price.IsOpen);
            Assert.Null(Client.Connection.Order.CurrentUser);
        }

        // A refusal names the reason and keeps the sessions already logged in (the Trader offers to end them);
        // a duplicate login elsewhere ends a connected session as the admin would, without a login failure.
        [Fact]
        public void ServerRefusesALoginOrEndsASession()
        {
            var session = new LoggedInUserSessionMsg { ApplicationName = "Trader", Host = "pc", AppID = "a1" };
            Receive(new DisconnectMsg { Reason = FailReason.AlreadyLoggedIn, LoggedInUserClients = new List<LoggedInUserSessionMsg> { session } });
            Assert.Equal(new[] { "disconnected LoginFailure AlreadyLoggedIn", "failed AlreadyLoggedIn" }, Events);
            Assert.True(Client.Connection.Aggregate.IsClosed);
            Assert.Equal("a1", Assert.Single(Client.Connection.Sessions.GetLoggedInUserSessions()).AppID);

            Events.Clear();
            Connect();
            LogIn();
            Receive(new DisconnectMsg { Reason = FailReason.DuplicateLogin });
            Assert.Equal(new[] { "login", "disconnected ByAdmin Disconnected by admin" }, Events);
            Assert.True(Client.Connection.Aggregate.IsClosed);
        }

        // An auth challenge on a connected link, or the link dropping, closes both links once.
        [Fact]
        public void ChallengeWhileConnectedOrALostLinkClosesBoth()
        {
            LogIn();
            Order.Raise(new OrderAuthChallengeMsg());
            Assert.Equal(new[] { "login", "disconnected SocketError Invalid connection state" }, Events);
            Assert.False(Order.IsOpen || Price.IsOpen);

            Events.Clear();
            Connect();
            LogIn();
            Price.Drop();
            Assert.Equal(new[] { "login", "disconnected SocketError Socket error" }, Events);
            Assert.True(Client.Connection.Aggregate.IsClosed);
        }

        // An action that throws under Invoke still lets the calling thread go on; the error goes to the client's error handler.
        [Fact]
        public void InvokeOfAFailingActionReturnsToTheCaller()
        {
            LogIn();
            var call = Task.Run(() => Client.Threading.Invoke(() => throw new InvalidOperationException("fails")));
            var until = DateTime.UtcNow.AddSeconds(5);
            while (!call.IsCompleted && DateTime.UtcNow < until)
            {
                Client.Threading.Advance();
                Thread.Sleep(10);
            }
            Assert.True(call.IsCompleted, "Invoke did not return");
        }
    }
}
