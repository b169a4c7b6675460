using System;
using System.Collections.Generic;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Msgs.ClearingHouses;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.Api.Msgs.Currencies;
using BRIRETO.Api.Msgs.Exchanges;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Users;
using BRIRETO.Api.Users;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Tests.ApiImpl
{
    /// <summary>
    /// A connecting client (fake server links) logged in by an order login response: one account (ID 1, USD),
    /// the future ES (101: size 50, tick 0.25) and its call 401 (strike 5000, tick 0.05), expiring in 30 days.
    /// </summary>
    internal sealed class ApiHarness : LinkedClient
    {
        public static readonly DateTime Expiration = DateTime.UtcNow.Date.AddDays(30);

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

        /// <summary>The order server's login response, then the price server's login.</summary>
        public ApiHarness Login(Action<OrderLoginResponseMsg> change = null)
        {
            var msg = LoginMsg();
            change?.Invoke(msg);
            Receive(msg);
            Container.GetInstance<IPriceConnectionStateMachine>().OnLoginProcessed(new CurrentUser(UserID.Create(7), "trader", "", false, DateTime.MinValue));
            return this;
        }

        public void Quote(IPriceResponseMsg msg)
        {
            Price.Raise(msg);
            Client.Threading.Advance();
        }
    }
}
