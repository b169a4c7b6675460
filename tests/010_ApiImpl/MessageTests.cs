using System;
using BRIRETO.Api.Msgs.Order.Received.Messages;
using Xunit;

namespace BRIRETO.Tests.ApiImpl
{
    public class MessageTests : LinkedClient
    {
        public MessageTests() => LogIn();

        // A deletion of a notification the client does not hold adds nothing and raises no received event.
        [Fact]
        public void DeletionOfAnUnknownNotificationAddsNothing()
        {
            var received = 0;
            Client.Messaging.Notifications.NotificationMessageReceived += (s, e) => received++;
            Receive(new NotificationStatusMsg { ID = 3, Message = "expired", Timestamp = DateTime.UtcNow, IsDeleted = true });
            Assert.Empty(Client.Messaging.Notifications.Get());
            Assert.Equal(0, received);
        }

    }
}
