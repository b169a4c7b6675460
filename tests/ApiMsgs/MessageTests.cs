using System;
using System.Linq;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Contracts.Criteria;
using BRIRETO.Api.Msgs.Contracts.Lookup;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Sent.Contracts;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.ProtoSharp.Serialization;
using BRIRETO.ProtoSharp.Tags;
using Xunit;

namespace BRIRETO.Tests.ApiMsgs
{
    public class MessageTests
    {
        // Each direction of each link maps a type id to one message class: a repeated id breaks the map.
        [Theory]
        [InlineData(typeof(IOrderResponseMsg))]
        [InlineData(typeof(IOrderRequestMsg))]
        [InlineData(typeof(IPriceResponseMsg))]
        [InlineData(typeof(IPriceRequestMsg))]
        public void TypeIdsAreUniquePerDirection(Type direction)
        {
            var assemblies = new[] { typeof(IOrderRequestMsg).Assembly, typeof(IPriceRequestMsg).Assembly,
                typeof(BRIRETO.Api.Msgs.Order.Admin.Sent.AcceptOrderMsg).Assembly };
            var ids = assemblies.SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && direction.IsAssignableFrom(t))
                .Select(t => new { t.Name, Tag = (TopMsgTypeTagAttribute)Attribute.GetCustomAttribute(t, typeof(TopMsgTypeTagAttribute), false) })
                .Where(x => x.Tag != null).ToList();
            Assert.NotEmpty(ids);
            var repeated = ids.GroupBy(x => x.Tag.ID).Where(g => g.Count() > 1).Select(g => string.Join("/", g.Select(x => x.Name)));
            Assert.Empty(repeated);
        }

        [Fact]
        public void LookupExpressionTreeTravelsWithItsNodeTypes()
        {
            var msg = new SymbolLookupRequestMsg
            {
                RequestID = 5,
                Expression = new SymbolLookupExpressionNodeMsg
                {
                    Left = new HasOptionsCriterionMsg { WithOptions = true },
                    Operator = SymbolLookupExpressionOperator.Or,
                    Right = new ExchangeIDCriterionMsg()
                }
            };
            var bytes = SerializeMsg<IOrderRequestMsg>.Serialize(msg);
            var back = DeserializeMsg.DeserializeTopMsg<SymbolLookupRequestMsg>(id => typeof(SymbolLookupRequestMsg), new MessageReader(true, bytes.Length, bytes));
            var node = Assert.IsType<SymbolLookupExpressionNodeMsg>(back.Expression);
            Assert.Equal(SymbolLookupExpressionOperator.Or, node.Operator);
            Assert.True(Assert.IsType<HasOptionsCriterionMsg>(node.Left).WithOptions);
            Assert.IsType<ExchangeIDCriterionMsg>(node.Right);
        }
    }
}
