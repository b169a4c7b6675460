namespace BRIRETO.Api.Values.Accounts
{
    public enum CashChangeReason
    {
        Unknown = 0,
        Initialization = 1,
        Transfer = 2,
        TransferFee = 3,
        Commissions = 4,
        PnL = 5,
        Rollover = 6,
        SettlementUpdate = 7,
        Adjustment = 8,
        Reconciliation = 9,
        RevertedAdjustment = 10,
        AccountTransfer = 11,
        Liquidation = 12
    }
}
