/*
 * Converts seven enum types between their API form and the liquidation domain form, with one
 * extension method per direction: ToLiquidation takes the API value and ToApi takes the domain
 * value. Every method delegates to EnumMap closed over the same pair, with the API type first and
 * the domain type second, so Map accepts a value of either type argument and returns the other,
 * and both directions of a pair come from one mapping. How individual members are matched, and
 * what happens to a value with no counterpart, is decided inside EnumMap.
 */
namespace BRIRETO.Clients.WinForms.Values
{
    using System.Linq;

    using BRIRETO.Api.Values;
    using BRIRETO.Api.Values.Contracts;
    using BRIRETO.Api.Values.Monitoring;
    using BRIRETO.Collections.Dictionaries;
    using BRIRETO.Domain.Common.Structures;
    using BRIRETO.Domain.Liquidation.Values;
    using LanguageExt.UnsafeValueAccess;

    public static class LiquidationTransforms
    {
        /// <summary>
        /// Source and target enums share simple names such as AccountType, so every signature
        /// spells out full namespaces, and the overload is picked by the static type of the
        /// argument.
        /// </summary>
        public static BRIRETO.Domain.Liquidation.Values.AccountType ToLiquidation(this BRIRETO.Api.Values.Accounts.AccountType value)
        {
            return EnumMap<BRIRETO.Api.Values.Accounts.AccountType, BRIRETO.Domain.Liquidation.Values.AccountType>.Map(value);
        }

        public static BRIRETO.Domain.Liquidation.Values.ContractKind ToLiquidation(this BRIRETO.Api.Values.Contracts.ContractKind value)
        {
            return EnumMap<BRIRETO.Api.Values.Contracts.ContractKind, BRIRETO.Domain.Liquidation.Values.ContractKind>.Map(value);
        }

        public static BRIRETO.Domain.Liquidation.Values.Level ToLiquidation(this BRIRETO.Api.Values.Monitoring.Level value)
        {
            return EnumMap<BRIRETO.Api.Values.Monitoring.Level, BRIRETO.Domain.Liquidation.Values.Level>.Map(value);
        }

        /// <summary>
        /// Called as value.ToLiquidation() on an API MarginAccountType; the matching ToApi further
        /// down reverses it through the same EnumMap pair.
        /// </summary>
        public static BRIRETO.Domain.Liquidation.Values.MarginAccountType ToLiquidation(
            this BRIRETO.Api.Values.Accounts.MarginAccountType value)
        {
            return EnumMap<BRIRETO.Api.Values.Accounts.MarginAccountType, BRIRETO.Domain.Liquidation.Values.MarginAccountType>
                .Map(value);
        }

        public static BRIRETO.Domain.Liquidation.Values.RiskLimitsType ToLiquidation(this BRIRETO.Api.Values.Risk.RiskLimitsType value)
        {
            return EnumMap<BRIRETO.Api.Values.Risk.RiskLimitsType, BRIRETO.Domain.Liquidation.Values.RiskLimitsType>.Map(value);
        }

        public static BRIRETO.Domain.Liquidation.Values.SignalStatus ToLiquidation(
            this BRIRETO.Api.Values.Monitoring.SignalStatus value)
        {
            return EnumMap<BRIRETO.Api.Values.Monitoring.SignalStatus, BRIRETO.Domain.Liquidation.Values.SignalStatus>.Map(value);
        }

        /// <summary>
        /// CashChangeReason comes from the API Accounts namespace, like AccountType and
        /// MarginAccountType, while Level and SignalStatus come from Monitoring and RiskLimitsType
        /// comes from Risk.
        /// </summary>
        public static BRIRETO.Domain.Liquidation.Values.CashChangeReason ToLiquidation(
            this BRIRETO.Api.Values.Accounts.CashChangeReason value)
        {
            return EnumMap<BRIRETO.Api.Values.Accounts.CashChangeReason, BRIRETO.Domain.Liquidation.Values.CashChangeReason>.Map(
                value);
        }

        /// <summary>
        /// Uses the same generic arguments as ToLiquidation for AccountType; only the argument type
        /// differs, and that is what routes Map the other way.
        /// </summary>
        public static BRIRETO.Api.Values.Accounts.AccountType ToApi(this BRIRETO.Domain.Liquidation.Values.AccountType value)
        {
            return EnumMap<BRIRETO.Api.Values.Accounts.AccountType, BRIRETO.Domain.Liquidation.Values.AccountType>.Map(value);
        }

        public static BRIRETO.Api.Values.Contracts.ContractKind ToApi(this BRIRETO.Domain.Liquidation.Values.ContractKind value)
        {
            return EnumMap<BRIRETO.Api.Values.Contracts.ContractKind, BRIRETO.Domain.Liquidation.Values.ContractKind>.Map(value);
        }

        public static BRIRETO.Api.Values.Monitoring.Level ToApi(this BRIRETO.Domain.Liquidation.Values.Level value)
        {
            return EnumMap<BRIRETO.Api.Values.Monitoring.Level, BRIRETO.Domain.Liquidation.Values.Level>.Map(value);
        }

        public static BRIRETO.Api.Values.Accounts.MarginAccountType ToApi(
            this BRIRETO.Domain.Liquidation.Values.MarginAccountType value)
        {
            return EnumMap<BRIRETO.Api.Values.Accounts.MarginAccountType, BRIRETO.Domain.Liquidation.Values.MarginAccountType>
                .Map(value);
        }

        /// <summary>
        /// Reverses ToLiquidation for RiskLimitsType, still with the API type as the first EnumMap
        /// argument.
        /// </summary>
        public static BRIRETO.Api.Values.Risk.RiskLimitsType ToApi(this BRIRETO.Domain.Liquidation.Values.RiskLimitsType value)
        {
            return EnumMap<BRIRETO.Api.Values.Risk.RiskLimitsType, BRIRETO.Domain.Liquidation.Values.RiskLimitsType>.Map(value);
        }

        public static BRIRETO.Api.Values.Monitoring.SignalStatus ToApi(
            this BRIRETO.Domain.Liquidation.Values.SignalStatus value)
        {
            return EnumMap<BRIRETO.Api.Values.Monitoring.SignalStatus, BRIRETO.Domain.Liquidation.Values.SignalStatus>.Map(value);
        }

        public static BRIRETO.Api.Values.Accounts.CashChangeReason ToApi(
            this BRIRETO.Domain.Liquidation.Values.CashChangeReason value)
        {
            return EnumMap<BRIRETO.Api.Values.Accounts.CashChangeReason, BRIRETO.Domain.Liquidation.Values.CashChangeReason>.Map(
                value);
        }
    }
}
