/*
 * Order-side login response that hands the client its starting state in one message. It carries
 * reference data (exchanges, currencies, contract groups, base and concrete contracts, clearing
 * houses) and account data (accounts, positions, cash and statement balances, margins, risk
 * limits). It also carries the orders with their fills, states, versions, commands, extended data
 * and links, along with user, messaging, strategy and allocation data. Most members are lists;
 * PasswordExpirationDate, IsAdmin, Self, RiskLimits and InterestRates are single values. Several
 * element types, such as PositionMsg, CashBalanceMsg and CurrencyRateMsg, are messages that also
 * carry their own top message type tag.
 */
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Msgs.ClearingHouses;
using BRIRETO.Api.Msgs.Commissions;
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.Api.Msgs.Contracts.Continuous;
using BRIRETO.Api.Msgs.Currencies;
using BRIRETO.Api.Msgs.Exchanges;
using BRIRETO.Api.Msgs.Messaging;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Contracts;
using BRIRETO.Api.Msgs.Order.Received.Messages;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Order.Received.Risk;
using BRIRETO.Api.Msgs.Order.Received.Strategies;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Msgs.Strategies;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Msgs.Traders;
using BRIRETO.Api.Msgs.Users;
using BRIRETO.ProtoSharp.Tags;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Connection
{

    [TopMsgTypeTag(TopMsgType.LoginResponse)]
    public class OrderLoginResponseMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public List<ExchangeMsg> Exchanges;

        [Tag(2)]
        public List<CurrencyMsg> Currencies;

        [Tag(3)]
        public List<ContractGroupMsg> ContractGroups;

        [Tag(4)]
        public List<BaseContractMsg> BaseContracts;

        [Tag(5)]
        public List<ContractMsg> Contracts;

        [Tag(6)]
        public List<CommissionRecordMsg> Commissions;

        [Tag(7)]
        public List<AccountMsg> Accounts;

        [Tag(8)]
        public List<OrderCreatedMsg> Orders;

        [Tag(9)]
        public List<OrderFillMsg> Fills;

        [Tag(10)]
        public List<OrderStateMsg> OrderStates;

        [Tag(11)]
        public List<NewOrderVersionMsg> Versions;

        [Tag(12)]
        public List<OrderCommandMsg> Commands;

        [Tag(13)]
        public List<PositionMsg> Positions;

        /// <summary>
        ///  Last archive for previous session
        /// </summary>
        [Tag(14)]
        public List<PositionMsg> PrevPositions;

        /// <summary>
        /// Tags in the 1000 range, like 1002 here, sit apart from the sequential list tags, and the
        /// order in source does not follow tag order.
        /// </summary>
        [Tag(1002)]
        public DateTime PasswordExpirationDate;

        /// <summary>
        /// Cash balance records, each with an account, a currency and a date, so one account can
        /// have several.
        /// </summary>
        [Tag(15)]
        public List<CashBalanceMsg> CashHistory;

        [Tag(1003)]
        public bool IsAdmin;

        [Tag(16)]
        public List<UserMsg> Relations;

        [Tag(17)]
        public List<NotificationChannelMsg> ReadChannels;

        [Tag(18)]
        public List<NotificationChannelMsg> WriteChannels;

        /// <summary>
        /// A single user record, unlike Relations, which is a list of the same UserMsg type.
        /// </summary>
        [Tag(1004)]
        public UserMsg Self;

        [Tag(20)]
        public List<TraderCategoryMsg> UserCategories;

        [Tag(21)]
        public List<ClearingHouseMsg> ClearingHouses;

        [Tag(22)]
        public List<UserPropertyMsg> UserProperties;

        [Tag(23)]
        public List<NotificationStatusMsg> NotificationMessages;

        [Tag(24)]
        public List<ChatMsg> ChatMessages;

        [Tag(25)]
        public List<TraderMsg> Traders;

        [Tag(26)]
        public List<MarginMsg> Margins;

        /// <summary>
        /// AllocBlocks holds full allocation blocks with their maps, while AllocationBlocks (tag
        /// 37) holds the description type that AllocationBlockDescsMsg also carries.
        /// </summary>
        [Tag(27)]
        public List<AllocationBlockMsg> AllocBlocks;

        [Tag(28)]
        public List<OrderExtendedDataMsg> OrderExtData;

        /// <summary>
        /// Tag 500 breaks the sequence, like 100 and the 1000-range tags; every tag number in the
        /// class is distinct.
        /// </summary>
        [Tag(500)]
        public List<PortfolioMarginMsg> PortfolioMargins;

        [Tag(30)]
        public List<CurrencyRateMsg> CurrencyRates;

        /// <summary>
        /// Fully qualified because the type lives in BRIRETO.Api.Msgs.Orders, a namespace not
        /// imported above.
        /// </summary>
        [Tag(34)]
        public List<BRIRETO.Api.Msgs.Orders.OrderLinkMsg> OrderLinks;

        [Tag(35)]
        public List<BRIRETO.Api.Msgs.Orders.OcoOrderLinkMsg> OCOOrderLinks;

        [Tag(100)]
        public List<ContinuousContractRuleMsg> UserContinuousContractRules;

        /// <summary>
        /// A single risk request object rather than a list.
        /// </summary>
        [Tag(36)]
        public RiskRequestMsg RiskLimits;

        [Tag(37)]
        public List<BRIRETO.Api.Msgs.Allocation.Desc.AllocationBlockDescMsg> AllocationBlocks;

        [Tag(38)]
        public List<LoggedInUserSessionMsg> LoggedUserClients;

        [Tag(39)]
        public List<PriceRestraintMsg> PriceRestraints;

        [Tag(41)]
        public List<StrategyParamsMsg> StrategyParamsList;

        [Tag(42)]
        public List<StrategyMsg> Strategies;

        [Tag(43)]
        public List<StrategyLinkMsg> StrategyLinks;

        [Tag(44)]
        public List<StrategyTemplateMsg> StrategyTemplates;

        /// <summary>
        /// Reuses the top-level InterestRatesChangedMsg type as one embedded object.
        /// </summary>
        [Tag(45)]
        public InterestRatesChangedMsg InterestRates;

        [Tag(46)]
        public List<StatementBalanceMsg> StatementBalances;

        /// <summary>
        /// Fully qualified to the BRIRETO.Api.Msgs.Allocation namespace, which is not imported.
        /// </summary>
        [Tag(50)]
        public List<BRIRETO.Api.Msgs.Allocation.PostAllocationInstructionsMsg> PostAllocationInstructions;

        [Tag(60)]
        public List<DataFeedEntitlementMsg> DataFeedEntitlements;
    }
}
