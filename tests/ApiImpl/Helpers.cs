using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using BRIRETO.Api;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl;
using BRIRETO.Api.Impl.ClearingHouses;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Connection.Price;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Groups;
using BRIRETO.Api.Impl.Contracts.Load;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.Exchanges;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Users;
using BRIRETO.Api.Values.Contracts;
using Xunit;
using Container = SimpleInjector.Container;

namespace BRIRETO.Tests.ApiImpl
{
    /// <summary>A server link that opens at once and hands the client what the test raises.</summary>
    internal class FakeLink<TReq, TResp> : IConnection<TReq, TResp>
    {
        public readonly List<string> Opens = new List<string>();
        public readonly List<TReq> Written = new List<TReq>();
        public bool IsOpen { get; private set; }
        public bool IsClosed => !IsOpen;
        public event Action<Exception> Disconnected;
        public event Action Opened;
        public event Action<TResp> MessageReceived;

        public void Open(string host, int port)
        {
            Opens.Add(host + ":" + port);
            IsOpen = true;
            Opened?.Invoke();
        }

        public void Close(string reason) => IsOpen = false;
        public void CheckTimeout(bool isConnected) { }
        public void WriteHeartbeat() { }
        public void Write(TReq msg) => Written.Add(msg);
        public void WriteLogon(RSACryptoServiceProvider rsa, TReq logonRequest) => Written.Add(logonRequest);
        public void Raise(TResp msg) => MessageReceived?.Invoke(msg);
        public void Drop() => Disconnected?.Invoke(new Exception("link dropped"));
    }

    internal class FakeOrderLink : FakeLink<IOrderRequestMsg, IOrderResponseMsg>, IOrderConnection { }

    internal class FakePriceLink : FakeLink<IPriceRequestMsg, IPriceResponseMsg>, IPriceConnection { }

    /// <summary>A client as the composition root builds it, its two server links replaced by fakes, connecting.</summary>
    public abstract class LinkedClient
    {
        internal readonly FakeOrderLink Order = new FakeOrderLink();
        internal readonly FakePriceLink Price = new FakePriceLink();
        internal readonly Container Container = new Container();
        internal readonly ITalriTia Client;
        internal readonly List<string> Events = new List<string>();

        protected LinkedClient()
        {
            ApiCompositionRoot.Compose(Container);
            Container.Options.AllowOverridingRegistrations = true;
            Container.RegisterInstance<IOrderConnection>(Order);
            Container.RegisterInstance<IPriceConnection>(Price);
            Client = Container.GetInstance<ITalriTia>();
            var aggregate = Client.Connection.Aggregate;
            aggregate.LoginCompleted += (s, e) => Events.Add("login");
            aggregate.LoginFailed += (s, e) => Events.Add("failed " + e.FailReason);
            aggregate.Disconnected += (s, e) => Events.Add("disconnected " + e.Reason + " " + e.Message);
            Connect();
        }

        internal void Connect() => Client.Connection.Aggregate.Connect(new ConnectionContextBuilder()
            .WithHost("127.0.0.1").WithPort(9200).WithUserName("demo").WithPassword("pw").WithUUID("tests").Build());

        /// <summary>Both links take the login response (as their processors end it).</summary>
        internal void LogIn()
        {
            var user = new CurrentUser(UserID.Create(1), "demo", "", false, DateTime.MinValue);
            Container.GetInstance<IOrderConnectionStateMachine>().OnLoginProcessed(user);
            Assert.DoesNotContain("login", Events);
            Container.GetInstance<IPriceConnectionStateMachine>().OnLoginProcessed(user);
        }

        /// <summary>A message from the order server, processed on the client's thread.</summary>
        internal void Receive(params IOrderResponseMsg[] msgs)
        {
            foreach (var msg in msgs) Order.Raise(msg);
            Client.Threading.Advance();
        }
    }

    /// <summary>Reference data as a login response leaves it: one currency, exchange, group and clearing house;
    /// ES in decimals (two places, tick 0.25), ZB in 32nds.</summary>
    internal static class ReferenceData
    {
        public static void Add(Container container)
        {
            container.GetInstance<ICurrencies>().Add(new Currency(CurrencyID.Create(1), "USD", 1));
            container.GetInstance<IExchanges>().Add(new Exchange(ExchangeID.Create(1), "CME", false));
            container.GetInstance<IContractGroups>().Add(new ContractGroup(ContractGroupID.Create(1), "Futures"));
            container.GetInstance<IClearingHouses>().Add(new ClearingHouse(ClearingHouseID.Create(1), "Clearing"));
            container.GetInstance<IAddBaseContract>().Add(Base(1, "ES", 2));
            container.GetInstance<IAddBaseContract>().Add(Base(2, "ZB", -32));
        }

        private static BaseContractMsg Base(int id, string symbol, int priceFormat) => new BaseContractMsg
        {
            ID = id, Name = symbol, Symbol = symbol, Description = symbol, ContractKind = ContractKind.Future,
            ExchangeID = 1, GroupID = 1, CurrencyID = 1, ContractSize = 50, PriceFormat = priceFormat,
            StrikeDisplayFactor = 1, StopTime = TimeSpan.FromHours(23)
        };

        public static ContractMsg Contract(int id, int baseID, double tickSize) => new ContractMsg
        {
            ID = id, BaseContractID = baseID, TickSize = tickSize, ContractSize = 50, ContractKind = ContractKind.Future,
            ExpirationDate = new DateTime(2030, 3, 15), ExpirationTime = new DateTime(2030, 3, 15), ExpirationMonth = 203003,
            IsSubscribable = true
        };

        public static void Load(Container container, params ContractMsg[] contracts) =>
            container.GetInstance<IProcessContractLoadResponse>().Process(
                new ContractLoadResponseMsg { OriginalRequestID = 7, Contracts = new List<ContractMsg>(contracts) });
    }
}
