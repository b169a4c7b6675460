namespace BRIRETO.Api.Msgs.Order
{
    /// <summary>Type ids of the messages the order server sends, by the names the messages use (values from OrderMsgIDs).</summary>
    public static class TopMsgType
    {
        public const uint AllocationBlock = OrderMsgIDs.AllocationBlockMsg;
        public const uint Chat = OrderMsgIDs.ChatMsg;
        public const uint OrderCommand = OrderMsgIDs.OrderCommandMsg;
        public const uint OrderExtendedData = OrderMsgIDs.OrderExtendedDataMsg;
        public const uint CashBalance = OrderMsgIDs.CashBalanceMsg;
        public const uint Position = OrderMsgIDs.PositionMsg;
        public const uint AuthChallenge = OrderMsgIDs.OrderAuthChallengeMsg;
        public const uint Disconnect = OrderMsgIDs.DisconnectMsg;
        public const uint Error = OrderMsgIDs.ErrorMsg;
        public const uint LoginResponse = OrderMsgIDs.OrderLogonResponseMsg;
        public const uint StateMessage = OrderMsgIDs.OrderStateMsg;
        public const uint FillReport = OrderMsgIDs.OrderFillMsg;
        public const uint OrderCreated = OrderMsgIDs.OrderCreatedMsg;
        public const uint NewOrderVersionConfirmed = OrderMsgIDs.OrderConfirmedMsg;
        public const uint OrderCommandConfirmed = OrderMsgIDs.OrderCommandConfirmedMsg;
        public const uint VersionMessage = OrderMsgIDs.NewOrderVersionMsg;
        public const uint UpdateContinuousContractRuleResponse = OrderMsgIDs.UpdateContinuousContractRuleResponse;
        public const uint InterestRatesChanged = OrderMsgIDs.InterestRatesChangedMsg;
        public const uint CurrencyRate = OrderMsgIDs.CurrencyRateMsg;
        public const uint ContractResponse = OrderMsgIDs.ContractResponseMsg;
        public const uint AllocationBlockDescs = OrderMsgIDs.AllocationBlockDescsMsg;
        public const uint NotificationStatus = OrderMsgIDs.NotificationStatusMsg;
        public const uint ProductCalendar = OrderMsgIDs.ProductCalendarInfoMsg;
        public const uint SymbolLookupResponse = OrderMsgIDs.SymbolLookupResponseMsg;
        public const uint PostAllocationResponse = OrderMsgIDs.PostAllocationResponse;
        public const uint ContractLoadResponse = OrderMsgIDs.ContractLoadResponseMsg;
        public const uint UpdateServerContinuousContractRules = OrderMsgIDs.UpdateServerContinuousContractRulesMsg;
        public const uint ContractsChanged = OrderMsgIDs.ContractsChangedMsg;
        public const uint StatementBalances = OrderMsgIDs.StatementBalanceMsg;
        public const uint CurrencyRates = OrderMsgIDs.CurrencyRatesMsg;
        public const uint Ping = OrderMsgIDs.PingMsg;
    }
}
