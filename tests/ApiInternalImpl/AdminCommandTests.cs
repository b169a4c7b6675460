using System;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Connection.Price;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Internal.Impl;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Users;
using BRIRETO.Tests.ApiImpl;
using SimpleInjector;
using Xunit;

namespace BRIRETO.Tests.ApiInternalImpl
{
    public class AdminCommandTests
    {
        /// <summary>An admin client over a fake order link, logged in on the order server with or without admin rights.</summary>
        private static (IGFAdminClient, FakeOrderLink) Admin(bool isAdmin)
        {
            var link = new FakeOrderLink();
            var container = new Container();
            AdminApiCompositionRoot.Compose(container);
            container.Options.AllowOverridingRegistrations = true;
            container.RegisterInstance<IOrderConnection>(link);
            container.RegisterInstance<IPriceConnection>(new FakePriceLink());
            var client = container.GetInstance<IGFAdminClient>();
            ReferenceData.Add(container);
            ReferenceData.Load(container, ReferenceData.Contract(101, 1, 0.25));
            client.Connection.Aggregate.Connect(new ConnectionContextBuilder()
                .WithHost("127.0.0.1").WithPort(9200).WithUserName("admin").WithPassword("pw").WithUUID("tests").Build());
            container.GetInstance<IOrderConnectionStateMachine>()
                .OnLoginProcessed(new CurrentUser(UserID.Create(1), "admin", "", isAdmin, DateTime.MinValue));
            return (client, link);
        }

        [Fact]
        public void ServerCommandsNeedAdminRightsAndNameTheContractPrice()
        {
            var stamp = new DateTime(2030, 3, 1, 10, 0, 0);
            var (user, _) = Admin(false);
            Assert.Throws<GFException>(() => user.Commands.ZeroOutCash(new AccountID(1)));

            var (admin, link) = Admin(true);
            admin.Commands.RemoveTicks(ContractID.Create(101), 5000.25, stamp);
            admin.Commands.ZeroOutCash(new AccountID(1));
            admin.Commands.ZeroOutPositions(new AccountID(1));
            Assert.Equal(
                new[] { "business quotes delete ticks 101 = 5000.25 03/01/2030 10:00:00", "business orders ZEROOUT 1 CASH", "business orders ZEROOUT 1 POSITIONS" },
                link.Written.OfType<ServerCommandMsg>().Select(m => m.Command));
        }
    }
}
