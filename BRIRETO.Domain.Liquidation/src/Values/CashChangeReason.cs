/*
 * Defines the enumerated values that the liquidation data model uses for account and margin types,
 * cash change reasons, contract kinds, risk levels, open position and risk limit categories, and
 * signal states. Each member has an explicit integer, and several sequences leave gaps, such as
 * ContractKind skipping 2 and 4 to 10. Only Level is a bit-flag enum.
 */
using System;

namespace BRIRETO.Domain.Liquidation.Values
{
    public enum AccountType
    {
        Customer = 0,
        House = 1,
        Omnibus = 2,
        Wash = 3,
        Giveup = 4,
        StandardFX = 5,
        MiniFX = 6,
        Equity = 7,
        Universal = 8,
        MicroFX = 9,
    }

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

    public enum ContractKind
    {
        Unknown = 0,
        Future = 1,
        Option = 3,
        Continuous = 11,
        /// <summary>
        /// From here on every ContractKind value has the 0x100 bit set, which the values below 256
        /// do not.
        /// </summary>
        GenericCompound = 256, // 0x100
        FutureCompound = 257, // 0x101
        OptionsCompound = 258, // 0x102
        CustomCompound = 259, // 0x103
        ForexForward = 260, // 0x104
        Forex = 261, // 0x105
    }

    /// <summary>
    /// Each named level is a distinct bit and None is zero, so all three together give 7 and any
    /// combination can be tested with HasFlag or a bitwise AND.
    /// </summary>
    [Flags]
    public enum Level
    {
        None = 0,
        Warning = 1,
        LiquidationOnly = 2,
        AutoLiquidation = 4
    }

    public enum MarginAccountType
    {
        Unspecified = 0,
        Hedger = 1,
        Speculator = 2,
        Omnibus = 3,
        Other = 4,
    }

    public enum OpenPositionsType
    {
        Options = 0,
        Futures = 1,
        Forex = 2,
        Mixed = 3,
    }

    public enum RiskLimitsType
    {
        None = 0,
        Locked = 1,
        LiquidationOnly = 2,
        Special = 3,
    }

    public enum SignalStatus
    {
        New = 0,
        Owned = 1,
        Resolved = 2,
        Ignore = 3,
    }
}
