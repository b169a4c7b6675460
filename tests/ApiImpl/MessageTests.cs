using System;
using System.Linq;
using BRIRETO.Api.Msgs.Order.Received.Messages;
using BRIRETO.Api.Msgs.Order.Received.Users;
using BRIRETO.Api.Msgs.Traders;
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

        // A trader renamed to another trader's name keeps both traders (the other one under a prefixed name).
        [Fact]
        public void TraderRenamedToAnotherTradersNameKeepsBoth()
        {
            var category = new TraderCategoryMsg { ID = 1, Name = "Traders" };
            TraderUpdateMsg Update(int id, string name) => new TraderUpdateMsg { Trader = new TraderMsg { ID = id, Name = name, CategoryID = 1 }, Category = category };
            Receive(Update(1, "Ann"), Update(2, "Bob"));
            Receive(Update(2, "Ann"));
            Assert.Equal(new[] { (1, "_Ann"), (2, "Ann") }, Client.Traders.Get().Select(t => (t.ID.Value, t.Name)).OrderBy(t => t.Item1));
        }
    }
}
