using System;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Orders.States;
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Msgs.ClearingHouses;
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Exchanges;
using BRIRETO.Api.Msgs.Messaging;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Msgs.Users;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Users;
using BRIRETO.Api.Values.Orders;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Messages
{
    internal static class MessageToDomainTransforms
    {
        public static ClearingHouse ToDomain(ClearingHouseMsg clearingHouseMsg)
        {
            return new ClearingHouse(
                ClearingHouseID.Create(clearingHouseMsg.ID),
                clearingHouseMsg.Name);
        }

        public static ContractGroup ToDomain(ContractGroupMsg contractGroupMsg)
        {
            return new ContractGroup(ContractGroupID.Create(contractGroupMsg.ID), contractGroupMsg.Name);
        }

        public static DataFeedEntitlement ToDomain(Func<ExchangeID, Option<Exchange>> getExchange,
            DataFeedEntitlementMsg entitlementMsg)
        {
            // ValueUnsafe unwraps the lookup result directly, so an exchange ID the lookup does
            // not know yields a null Exchange in the entitlement rather than an exception.
            return new DataFeedEntitlement(
                getExchange(ExchangeID.Create(entitlementMsg.ExchangeID)).ValueUnsafe(),
                entitlementMsg.EntitlementType,
                entitlementMsg.SubscriptionType);
        }

        public static Exchange ToDomain(ExchangeMsg exchangeMsg)
        {
            return new Exchange(ExchangeID.Create(exchangeMsg.ID), exchangeMsg.Name, exchangeMsg.PaidData);
        }

        public static Fill ToDomain(
            Contract contract,
            Func<CurrencyID, Option<ICurrency>> getCurrency,
            Orders.Order order,
            OrderFillMsg orderFillMsg)
        {
            return new Fill(
                FillID.Create(orderFillMsg.ID),
                orderFillMsg.Quantity,
                orderFillMsg.Price,
                orderFillMsg.Comments,
                orderFillMsg.Timestamp,
                orderFillMsg.IsActive,
                orderFillMsg.Commission,
                orderFillMsg.FillType,
                order,
                contract, 
                getCurrency(CurrencyID.Create(orderFillMsg.CommissionCurrencyID)).IfNone(order.Account.BaseCurrency)
            );
        }

        public static LoggedInUserSession ToDomain(LoggedInUserSessionMsg msg)
        {
            return new LoggedInUserSession(msg.ApplicationName, msg.LoginTime, msg.Host, msg.AppID);
        }

        public static NotificationChannel ToDomain(NotificationChannelMsg ch)
        {
            return new NotificationChannel(ChannelID.Create(ch.ID), ch.Name);
        }

        public static Orders.Order ToDomain(
            Func<int, Option<Trader>> getTrader,
            Contract contract,
            Account account,
            OrderCreatedMsg msg)
        {
            // A new order starts with empty fill, state, version and command lists. The side
            // carries the IsShort flag, and null comments become an empty string. The trader stays
            // an Option, so an unknown user ID gives None rather than an error.
            return new Orders.Order(
                OrderID.Create(msg.OrderID),
                new FillList(),
                new OrderStateList(),
                new VersionList(),
                new CommandList(),
                account,
                msg.Side.WithShort(msg.IsShort),
                contract,
                msg.Timestamp,
                msg.Comments ?? string.Empty,
                getTrader(msg.UserID),
                None);
        }

        public static User ToDomain(UserMsg userMsg)
        {
            return new User(UserID.Create(userMsg.ID), userMsg.Name, userMsg.IsOnline);
        }
    }
}
