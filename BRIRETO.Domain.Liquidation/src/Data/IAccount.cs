/*
 * Declares the contracts for a liquidation risk model in which traders and accounts share
 * balances, rules evaluate balances, and signals record the outcome. Each account, summary,
 * balance and trader exposes its related objects through these interfaces, so a caller can go from
 * account to balance to member accounts and back. Balance and rule checks report a Level or a bool
 * and hand back a Func<string>, which lets a log message be built only when it is invoked.
 */
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation.Data
{
    /// <summary>
    /// Accounts are comparable to each other, so they can be sorted or kept in sorted collections;
    /// Root is itself an IAccount, so accounts can refer to another account of the same type.
    /// </summary>
    public interface IAccount : System.IComparable<IAccount>
    {
        int ID { get; }
        string Name { get; }
        bool Ownership { get; }
        System.Collections.Generic.IEnumerable<IPosition> Positions { get; }
        IAccount Root { get; }
        AccountType Type { get; }
        MarginAccountType MarginAccountType { get; }
        bool MarginCallExempt { get; }
        bool ReadOnly { get; }
        ITrader Trader { get; }
        int ClearingID { get; }
        string ClearingHouse { get; }
        IBalance Balance { get; }
    }

    public interface IAccountSummary : System.IComparable<IAccountSummary>
    {
        ITrader Trader { get; }
        IAccount Account { get; }
        string ClearingHouseName { get; }
        string CategoryName { get; }
        IBalance Balance { get; }
        int OpenOrders { get; }
        int CompleteOrders { get; }
        int OpenPositions { get; }
        int ContractsPerOpenPosition { get; }
        int TotalNetQty { get; }
        int ShortOptionsPositions { get; }
        int LongOptionsPositions { get; }
        int BackMonthPositions { get; }
        bool ReadOnly { get; }
        bool IsChildAccount { get; }
        bool HasChildAccounts { get; }
        RiskLimitsType RiskLimitsType { get; }
        double MaxPerTick { get; }
        string BaseContractSymbols { get; }
    }

    public interface IAccountSummaryHolder
    {
        /// <summary>
        /// Turns an account into an IAccountSummary.
        /// </summary>
        IAccountSummary Summarize(IAccount account);
        void Initialize();
    }

    /// <summary>
    /// Balances and accounts refer to each other: an account exposes its Balance, and a balance
    /// lists its Members, so traversals through both should not assume a tree.
    /// </summary>
    public interface IBalance : System.IComparable<IBalance>
    {
        System.Collections.Generic.IEnumerable<IAccount> Members { get; }
        string BalanceGroup { get; }
        IRule Rule { get; }
        double RealizedPnL { get; }
        double OpenPnL { get; }
        double BeginNetLiq { get; }
        double DailyLossesPercent { get; }
        double DailyLosses { get; }
        double SettlePnL { get; }
        double NetLiquidatingValue { get; }
        double MaintenanceMargin { get; }
        double InitialMargin { get; }
        double Cash { get; }
        double NetLiq { get; }
        double TotalPL { get; }
        double TotalOvernightMargin { get; }
        /// <summary>
        /// Contracts are the keys here, so lookups depend on the equality that each IContract
        /// implementation provides.
        /// </summary>
        System.Collections.Generic.Dictionary<IContract, int> Positions { get; }
        OpenPositionsType OpenPositionsType { get; }
        /// <summary>
        /// Level is a flags enum, so the result may combine several levels, for example Warning and
        /// AutoLiquidation together as 5.
        /// </summary>
        Level Check(out System.Func<string> getLogMsg);
        /// <summary>
        /// This overload takes the rule and the levels to test explicitly, while the other takes
        /// neither.
        /// </summary>
        Level Check(IRule rule, Level levels, out System.Func<string> getLogMsg);
    }

    public interface IBalanceGroup
    {
        System.Collections.Generic.IEnumerable<IAccount> Accounts { get; }
    }

    public interface IContract
    {
        int ID { get; }
        bool IsPit { get; }
        bool IsValid { get; }
        ContractKind Kind { get; }
        bool CanAutoLiquidate { get; }
    }

    public interface IPosition
    {
        double MaintenanceMargin { get; }
        double Gain { get; }
        int Net { get; }
    }

    public interface IRule
    {
        int ID { get; }
        Level Levels { get; }
        bool Personal { get; }
        int Priority { get; }
        bool Exemption { get; }
        bool Enabled { get; }
        bool Valid { get; }
        string WarningDescription { get; }
        string LiquidationOnlyDescription { get; }
        string AutoLiquidationDescription { get; }
        bool AutomaticClear { get; }
        bool Automatic { get; }
        string Name { get; }
        /// <summary>
        /// Two overloads allow a rule to be filtered against either an account summary or a trader.
        /// </summary>
        bool PreFilter(IAccountSummary key);
        bool PreFilter(ITrader key);
        /// <summary>
        /// Unlike IBalance.Check, this returns only whether the rule matched, with the
        /// auto-liquidation level passed in.
        /// </summary>
        bool Check(IBalance balance, Level autoLiquidation, out System.Func<string> logDetails);
    }

    public interface ISignal
    {
        int ID { get; }
        IBalanceGroup BalanceGroup { get; }
        IRule Rule { get; }
        /// <summary>
        /// This is the flags enum, so one signal's Level can hold more than one bit.
        /// </summary>
        Level Level { get; }
        string Reason { get; }
        string Comment { get; }
        string Owner { get; }
        SignalStatus Status { get; }
        System.DateTime StatusChangeTimestamp { get; }
        System.DateTime CreationTimestamp { get; }
    }

    public interface ITrader : System.IComparable<ITrader>
    {
        int ID { get; }
        string Name { get; }
        int CategoryID { get; }
        string Category { get; }
        IBalance Balance { get; }
        System.Collections.Generic.IReadOnlyDictionary<string, string> Properties { get; }
    }
}
