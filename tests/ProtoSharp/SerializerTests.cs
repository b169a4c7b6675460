using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Allocation.Desc;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Order.Sent.Orders;
using BRIRETO.Api.Msgs.Order.Sent.Risk;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Price.Sent.Connection;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Config;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Net;
using BRIRETO.ProtoSharp.Serialization;
using Xunit;

namespace BRIRETO.Tests.ProtoSharp
{
    public class SerializerTests
    {
        static readonly DateTime When = new DateTime(2013, 8, 14, 8, 15, 33, 273);

        // Writes a top-level message, reads it back through the type map of its link direction and checks that the
        // copy writes the same bytes (no field lost or changed on the way).
        static T RoundTrip<TBase, T>(T msg) where T : TBase
        {
            var bytes = SerializeMsg<TBase>.Serialize(msg);
            var map = GetDeserializationTypeMap.Get<TBase>(new[] { typeof(T) });
            var copy = DeserializeMsg.DeserializeTopMsg<TBase>(id => map[id], new MessageReader(true, bytes.Length, bytes));
            Assert.Equal(bytes, SerializeMsg<TBase>.Serialize(copy));
            return Assert.IsType<T>(copy);
        }

        [Fact]
        public void LoginRequestSkipsDefaultsAndWritesDateTimeAsZigZagMilliseconds()
        {
            // type id 1, then only Timestamp (tag 9): Features equals its DefaultValue All, the rest their type defaults
            var bytes = SerializeMsg<IPriceRequestMsg>.Serialize(new PriceLogonRequest { Timestamp = When, Features = APIFeatures.All });
            Assert.Equal(new byte[] { 1, 9 << 3, 0xB2, 0x96, 0xA7, 0xBE, 0x8F, 0x50 }, bytes);

            var copy = RoundTrip<IPriceRequestMsg, PriceLogonRequest>(new PriceLogonRequest
                { UserName = "trader", Password = "pw", Timestamp = When, Token = -5, KickExisting = true, Features = APIFeatures.None, MachineId = "" });
            Assert.Equal(("trader", "pw", When, -5, true, APIFeatures.None, ""),
                (copy.UserName, copy.Password, copy.Timestamp, copy.Token, copy.KickExisting, copy.Features, copy.MachineId));
            Assert.Null(copy.ClientVersion);
            Assert.Equal(APIFeatures.All, RoundTrip<IPriceRequestMsg, PriceLogonRequest>(new PriceLogonRequest { Features = APIFeatures.All }).Features);
        }

        [Fact]
        public void QuoteKeepsZeroNullablesAndLeavesAbsentOnesNull()
        {
            var copy = RoundTrip<IPriceResponseMsg, QuoteMsg>(new QuoteMsg
                { ContractID = 7, LastPrice = 0, LastVol = 0, LastDateTime = When, BidPrice = 99.75, CumLastVol = uint.MaxValue });
            Assert.Equal((0.0, 0, When, 99.75, uint.MaxValue), (copy.LastPrice, copy.LastVol, copy.LastDateTime, copy.BidPrice, copy.CumLastVol));
            Assert.Null(copy.AskPrice);
            Assert.Null(copy.SettlementTimestamp);
        }

        [Fact]
        public void OrderKeepsNestedMessagesAndRepeatedFieldsInOrder()
        {
            var copy = RoundTrip<IOrderRequestMsg, CreateSingleOrderMsg>(new CreateSingleOrderMsg
            {
                Single = new CreateOrderMsg
                {
                    Order = new OrderMsg { ID = -1, AccountID = 3, Side = OrderSide.Sell, ContractID = 9, Timestamp = When },
                    Command = new OrderCommandMsg { ID = -2, OrderID = -1, Type = CommandType.Create, Timestamp = When },
                    Version = new OrderVersionMsg { ID = -3, Quantity = 2, Type = OrderType.Limit, Price = 101.25, Comments = "c" }
                },
                AllocBlock = new AllocationBlockMsg
                {
                    Name = "block",
                    AllocationMap = new List<AllocationPairMsg> { new AllocationPairMsg { AccountID = 4, Weight = 1 }, new AllocationPairMsg { AccountID = 5, Weight = 2 } }
                }
            });
            Assert.Equal((-1, OrderSide.Sell, When), (copy.Single.Order.ID, copy.Single.Order.Side, copy.Single.Order.Timestamp));
            Assert.Equal((CommandType.Create, -1), (copy.Single.Command.Type, copy.Single.Command.OrderID));
            Assert.Equal((OrderType.Limit, 101.25, "c"), (copy.Single.Version.Type, copy.Single.Version.Price.Value, copy.Single.Version.Comments));
            Assert.Null(copy.Single.OrderExtData);
            Assert.Equal(new[] { 4, 5 }, copy.AllocBlock.AllocationMap.Select(p => p.AccountID));
        }

        [Fact]
        public void BaseClassFieldsTravelWithTheDerivedOnes()
        {
            var copy = RoundTrip<IOrderRequestMsg, RiskDetailRequest>(new RiskDetailRequest
                { Values = new List<RiskLimitValueMsg> { new RiskLimitValueMsg { ID = 12, ContractSymbol = "ESZ3", Value = 2.5 } } });
            var limit = Assert.Single(copy.Values);
            Assert.Equal((12, "ESZ3", (double?)2.5), (limit.ID, limit.ContractSymbol, limit.Value));
        }

        [Fact]
        public void UnknownFieldsAndTrailingZeroBytesAreSkipped()
        {
            var known = SerializeMsg<IPriceRequestMsg>.Serialize(new OpenSessionMsg { ProtocolVersion = "2.0" });
            var unknown = new byte[]
            {
                2 << 3, 0x96, 0x01, // varint
                3 << 3 | 1, 1, 2, 3, 4, 5, 6, 7, 8, // fixed64
                4 << 3 | 2, 2, 0xFF, 0xFF, // length-delimited
                5 << 3 | 5, 1, 2, 3, 4, // fixed32
                0, 0, 0, 0 // padding after a decrypted frame
            };
            var bytes = known.Concat(unknown).ToArray();
            var msg = DeserializeMsg.DeserializeTopMsg<IPriceRequestMsg>(id => id == 17 ? typeof(OpenSessionMsg) : null, new MessageReader(true, bytes.Length, bytes));
            Assert.Equal("2.0", Assert.IsType<OpenSessionMsg>(msg).ProtocolVersion);
        }
    }
}
