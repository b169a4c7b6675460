using System;
using System.Collections.Generic;
using BRIRETO.Api;
using System.Security.Cryptography;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Connection.Order;
using BRIRETO.Api.Impl.Messages.Order;
using BRIRETO.Api.Impl.Messages.Price;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Msgs.ClearingHouses;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.Api.Msgs.Currencies;
using BRIRETO.Api.Msgs.Exchanges;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Users;
using BRIRETO.Api.Values.Contracts;
using SimpleInjector;

namespace BRIRETO.Tests.ApiImpl
{
    /// <summary>
    /// A composed client fed with server messages the way its connections hand them on: one account (ID 1, USD),
    /// the future ES (101: size 50, tick 0.25) and its call 401 (strike 5000, tick 0.05), expiring in 30 days.
    /// </summary>
    internal sealed class ApiHarness
    {
        public readonly Container Container = new Container();
        public readonly ITalriTia Client;
        public static readonly DateTime Expiration = DateTime.UtcNow.Date.AddDays(30);

        public ApiHarness()
        {
            Container.Options.AllowOverridingRegistrations = true;
            ApiCompositionRoot.Compose(Container);
            Container.RegisterSingleton<IOrderConnection, ServerLink>();
            Client = Container.GetInstance<ITalriTia>();
        }

        /// <summary>The order link, opened without a server: the test hands on the server's messages itself.</summary>
        private sealed class ServerLink : IOrderConnection
        {
            public bool IsClosed => !IsOpen;
            public bool IsOpen { get; private set; }
            public void Open(string host, int port) => IsOpen = true;
            public void Close(string reason) => IsOpen = false;
            public void CheckTimeout(bool isConnected) { }
            public void WriteHeartbeat() { }
            public void Write(IOrderRequestMsg msg) { }
            public void WriteLogon(RSACryptoServiceProvider request, IOrderRequestMsg logonRequest) { }
            public event Action<Exception> Disconnected { add { } remove { } }
            public event Action Opened { add { } remove { } }
            public event Action<IOrderResponseMsg> MessageReceived { add { } remove { } }
        }

        public OrderLoginResponseMsg LoginMsg() => new OrderLoginResponseMsg
        {
            Self = new UserMsg { ID = 7, Name = "trader" },
            PasswordExpirationDate = DateTime.MinValue,
            Currencies = new List<CurrencyMsg> { new CurrencyMsg { ID = 1, Name = "USD" } },
            Exchanges = new List<ExchangeMsg> { new ExchangeMsg { ID = 1, Name = "CME" } },
            ContractGroups = new List<ContractGroupMsg> { new ContractGroupMsg { ID = 1, Name = "Indices" } },
            ClearingHouses = new List<ClearingHouseMsg> { new ClearingHouseMsg { ID = 1, Name = "Clearing" } },
            Accounts = new List<AccountMsg> { new AccountMsg { ID = 1, Spec = "ACC1", ClearingID = 1, BaseCurrencyID = 1 } },
            BaseContracts = new List<BaseContractMsg> { Base(1, "ES", ContractKind.Future), Base(4, "ES", ContractKind.Option) },
            Contracts = new List<ContractMsg>
            {
                new ContractMsg { ID = 101, BaseContractID = 1, TickSize = 0.25, ContractSize = 50, ContractKind = ContractKind.Future,
                    ExpirationDate = Expiration, ExpirationTime = Expiration, ExpirationMonth = Expiration.Year * 100 + Expiration.Month,
                    HasOptions = true, IsSubscribable = true },
                new ContractMsg { ID = 401, BaseContractID = 4, TickSize = 0.05, ContractSize = 50, ContractKind = ContractKind.Option,
                    ExpirationDate = Expiration, ExpirationTime = Expiration, ExpirationMonth = Expiration.Year * 100 + Expiration.Month,
                    ParentID = 101, Strike = 5000, IsSubscribable = true }
            }
        };

        private static BaseContractMsg Base(int id, string symbol, ContractKind kind) => new BaseContractMsg
        {
            ID = id, Name = symbol, Symbol = symbol, Description = symbol, ContractKind = kind, ExchangeID = 1, GroupID = 1, CurrencyID = 1,
            ContractSize = 50, PriceFormat = 2, PriceMultiplier = 1, StrikeDisplayFactor = 1,
            StopTime = TimeSpan.FromDays(1) - TimeSpan.FromSeconds(1), DayClose = TimeSpan.FromDays(1) - TimeSpan.FromSeconds(1)
        };

        public ApiHarness Login(Action<OrderLoginResponseMsg> change = null)
        {
            var msg = LoginMsg();
            change?.Invoke(msg);
            Container.GetInstance<IOrderConnectionStateMachine>().OnConnect(new ConnectionContext("127.0.0.1", 1, "trader", "secret", "uuid", false));
            Container.GetInstance<IProcessOrderLoginResponse>().Process(msg);
            return this;
        }

        public void Order(IOrderResponseMsg msg) => Container.GetInstance<InitializedProcessOrderMessage>().Process(msg);

        public void Price(IPriceResponseMsg msg) => Container.GetInstance<IProcessPriceMessage>().Process(msg);
    }
}
