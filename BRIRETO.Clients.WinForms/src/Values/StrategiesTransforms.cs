/*
 * Converts three enum types, ContractKind, CompoundType and OrderSide, between the API and the
 * strategies domain in both directions, each through EnumMap with the API type first.
 */
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Collections.Dictionaries;
using BRIRETO.Domain.Common.Structures;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Clients.WinForms.Values
{
    public static class StrategiesTransforms
    {
        /// <summary>
        /// ToApi passes the domain value to Map, while the matching ToStrategies passes the API
        /// value to the same closed EnumMap, so one pair serves both directions.
        /// </summary>
        public static BRIRETO.Api.Values.Contracts.ContractKind ToApi(this BRIRETO.Domain.Strategies.Values.ContractKind value)
        {
            return
                EnumMap<BRIRETO.Api.Values.Contracts.ContractKind, BRIRETO.Domain.Strategies.Values.ContractKind>
                    .Map(value);
        }

        public static BRIRETO.Api.Values.Contracts.CompoundType ToApi(this BRIRETO.Domain.Strategies.Values.CompoundType value)
        {
            return EnumMap<BRIRETO.Api.Values.Contracts.CompoundType, BRIRETO.Domain.Strategies.Values.CompoundType>.Map(value);
        }

        public static BRIRETO.Api.Values.Orders.OrderSide ToApi(this BRIRETO.Domain.Strategies.Values.OrderSide value)
        {
            return
                EnumMap<BRIRETO.Api.Values.Orders.OrderSide, BRIRETO.Domain.Strategies.Values.OrderSide>.Map(value);
        }

        /// <summary>
        /// The using directives import both the API Contracts namespace and the domain namespace,
        /// each of which holds a ContractKind, so the enum names are written in full to avoid
        /// ambiguity.
        /// </summary>
        public static BRIRETO.Domain.Strategies.Values.ContractKind ToStrategies(
            this BRIRETO.Api.Values.Contracts.ContractKind value)
        {
            return
                EnumMap<BRIRETO.Api.Values.Contracts.ContractKind, BRIRETO.Domain.Strategies.Values.ContractKind>
                    .Map(value);
        }

        public static BRIRETO.Domain.Strategies.Values.OrderSide ToStrategies(this BRIRETO.Api.Values.Orders.OrderSide value)
        {
            return
                EnumMap<BRIRETO.Api.Values.Orders.OrderSide, BRIRETO.Domain.Strategies.Values.OrderSide>
                    .Map(value);
        }

        /// <summary>
        /// CompoundType comes from the API Contracts namespace and converts the same way as
        /// ContractKind.
        /// </summary>
        public static BRIRETO.Domain.Strategies.Values.CompoundType ToStrategies(this BRIRETO.Api.Values.Contracts.CompoundType value)
        {
            return EnumMap<BRIRETO.Api.Values.Contracts.CompoundType, BRIRETO.Domain.Strategies.Values.CompoundType>.Map(value);
        }
    }
}
