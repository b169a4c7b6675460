using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Contracts.Grouping;
using BRIRETO.Api.Contracts.Load;
using BRIRETO.Api.Contracts.Load.Expression;
using BRIRETO.Api.Contracts.Load.Request;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl;
using BRIRETO.Api.Impl.Contracts.Load;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Criteria;
using BRIRETO.Api.Msgs.Contracts.Grouping;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Order.Sent.Contracts;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.Subscriptions;
using Xunit;

namespace BRIRETO.Tests.ApiImpl
{
    public class ContractTests
    {
        private readonly global::SimpleInjector.Container _container = ApiCompositionRoot.Compose();
        private readonly ITalriTia _client;

        public ContractTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            _client = _container.GetInstance<ITalriTia>();
            ReferenceData.Add(_container);
        }

        private void Load(params ContractMsg[] contracts) => ReferenceData.Load(_container, contracts);

        private static ContractMsg Contract(int id, int baseID, double tickSize) => ReferenceData.Contract(id, baseID, tickSize);

        [Fact]
        public void ContractLoadResponseStoresItsContractsAndAnswersTheRequest()
        {
            ContractLoadResponseEventArgs answer = null;
            _client.Contracts.Load.ContractLoadReceived += (s, e) => answer = e;

            Load(Contract(101, 1, 0.25), Contract(901, 99, 1));

            Assert.Equal(7, answer.RequestID.Value);
            var es = Assert.Single(answer.Contracts);
            Assert.Equal("ESH30", es.Symbol);
            Assert.Equal(0.25, es.TickSize);
            Assert.Equal(es.ID, _client.Contracts.Get(ContractID.Create(101)).ID);
            Assert.Null(_client.Contracts.Get(ContractID.Create(901)));
        }

        private class SentMessages : ISendMsg
        {
            public readonly List<IMsg> Sent = new List<IMsg>();
            public void Send(IMsg msg) => Sent.Add(msg);
            public void SendAsync(IMsg msg) => Sent.Add(msg);
        }

        [Fact]
        public void ContractLoadRequestSendsItsExpressionTreeAndGroupingUnderANewID()
        {
            var sent = new SentMessages();
            var request = new RequestContractLoad(sent, new ContractLoadRequestIDStore());
            var expression = new ContractLoadExpressionNode(new BaseContractIDCriterion(BaseContractID.Create(1)),
                ContractLoadExpressionOperator.Or, new ContractKindsCriterion(new[] { ContractKind.Future }));

            var first = request.Request(new ContractLoadRequest(20, 5, expression, new UniqueExpirationDescription()));
            var second = request.Request(new ContractLoadRequest(1, 0, null));

            Assert.NotEqual(first, second);
            var msg = (ContractLoadRequestMsg)sent.Sent[0];
            Assert.Equal((first.Value, 20, 5), (msg.RequestID, msg.ResultCount, msg.SkipCount));
            var node = Assert.IsType<ContractLoadExpressionNodeMsg>(msg.Expression);
            Assert.Equal(ContractLoadExpressionOperator.Or, node.Operator);
            Assert.Equal(1, Assert.IsType<BaseContractIDCriterionMsg>(node.Left).BaseContractID);
            Assert.Equal(ContractKind.Future, Assert.Single(Assert.IsType<ContractKindsCriterionMsg>(node.Right).ContractKinds));
            Assert.IsType<UniqueExpirationDescriptionMsg>(msg.GroupDescription);
            var plain = (ContractLoadRequestMsg)sent.Sent[1];
            Assert.Null(plain.Expression);
            Assert.Null(plain.GroupDescription);
        }

        [Fact]
        public void StringsApiFormatsAndParsesPricesInTheContractsFormat()
        {
            Load(Contract(101, 1, 0.25), Contract(201, 2, 1.0 / 32));
            var strings = _client.Strings;

            Assert.Equal("4996.75", strings.PriceToString(2, 0, 0.25, 4996.75));
            Assert.Equal(4996.75, strings.ParsePrice(ContractID.Create(101), "4996.75"));
            Assert.Equal("99 16", strings.PriceToString(-32, 0, 1.0 / 32, 99.5));
            Assert.Equal(99.5, strings.ParsePrice(ContractID.Create(201), "99 16"));
            Assert.Throws<InvalidOperationException>(() => strings.ParsePrice(ContractID.Create(999), "1"));

            Assert.Equal('Z', strings.GetContractMonthChar(12));
            Assert.Equal(3, strings.GetContractMonthNumber('H'));
            Assert.Throws<GFException>(() => strings.GetContractMonthChar(13));
        }

        [Fact]
        public void AQuoteSetsThePricesItCarriesAndClearsTheOnesItNames()
        {
            Load(Contract(101, 1, 0.25));
            var quotes = _container.GetInstance<IProcessQuote>();
            quotes.Process(new QuoteMsg { ContractID = 101, BidPrice = 4996.75, AskPrice = 4997 });
            quotes.Process(new QuoteMsg { ContractID = 101, Cleared = PriceFields.AskPrice });
            var price = _client.Contracts.Get(ContractID.Create(101)).CurrentPrice;
            Assert.Equal((4996.75, 0.0), (price.BidPrice, price.AskPrice));
        }

        // The legs' session is already in local time: a compound keeps its first leg's, also outside UTC.
        [Fact]
        public void CustomCompoundTakesTheSessionOfItsFirstLeg()
        {
            Load(Contract(101, 1, 0.25), Contract(102, 1, 0.25));
            string zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                var leg = _client.Contracts.Get(ContractID.Create(101));
                var compound = _client.Contracts.CreateCompound(new CustomCompoundTemplate(CompoundType.Customer, new[]
                    { new CustomCompoundLegTemplate(leg.ID, OrderSide.Buy, 1), new CustomCompoundLegTemplate(ContractID.Create(102), OrderSide.Sell, 1) }));
                Assert.Equal((leg.StartTime, leg.StopTime), (compound.StartTime, compound.StopTime));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
