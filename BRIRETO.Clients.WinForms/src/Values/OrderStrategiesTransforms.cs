/*
 * Converts order-related enums between the API and the order-strategies domain through EnumMap,
 * with the API type always as the first type argument. ToApi covers OrderType, OrderFlags and
 * OrderSide; ToOrderStrategies covers those three plus ContractKind, OrderState and CommandType,
 * which here only convert into the domain.
 */
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Collections.Dictionaries;
using BRIRETO.Domain.Common.Structures;
using BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Clients.WinForms.Values
{
    public static class OrderStrategiesTransforms
    {
        /// <summary>
        /// Map receives the domain value, so the EnumMap pair that ToOrderStrategies uses for
        /// OrderType also serves this direction.
        /// </summary>
        public static BRIRETO.Api.Values.Orders.OrderType ToApi(this BRIRETO.Domain.OrderStrategies.Values.OrderType value)
        {
            return EnumMap<BRIRETO.Api.Values.Orders.OrderType, BRIRETO.Domain.OrderStrategies.Values.OrderType>.Map(value);
        }


        /// <summary>
        /// OrderFlags goes through the same EnumMap as the plain enums; how combined flag values
        /// are translated is left to EnumMap.
        /// </summary>
        public static BRIRETO.Api.Values.Orders.OrderFlags ToApi(this BRIRETO.Domain.OrderStrategies.Values.OrderFlags value)
        {
            return
                EnumMap<BRIRETO.Api.Values.Orders.OrderFlags, BRIRETO.Domain.OrderStrategies.Values.OrderFlags>
                    .Map(value);
        }
        public static BRIRETO.Api.Values.Orders.OrderSide ToApi(this BRIRETO.Domain.OrderStrategies.Values.OrderSide value)
        {
            return
                EnumMap<BRIRETO.Api.Values.Orders.OrderSide, BRIRETO.Domain.OrderStrategies.Values.OrderSide>
                    .Map(value);
        }

        /// <summary>
        /// ContractKind, OrderState and CommandType have no ToApi counterpart in this class, so
        /// domain values of these types are not converted back here.
        /// </summary>
        public static BRIRETO.Domain.OrderStrategies.Values.ContractKind ToOrderStrategies(
            this BRIRETO.Api.Values.Contracts.ContractKind value)
        {
            return
                EnumMap<BRIRETO.Api.Values.Contracts.ContractKind, BRIRETO.Domain.OrderStrategies.Values.ContractKind>.Map(
                    value);
        }

        public static BRIRETO.Domain.OrderStrategies.Values.OrderType ToOrderStrategies(
            this BRIRETO.Api.Values.Orders.OrderType value)
        {
            return EnumMap<BRIRETO.Api.Values.Orders.OrderType, BRIRETO.Domain.OrderStrategies.Values.OrderType>.Map(value);
        }

        public static BRIRETO.Domain.OrderStrategies.Values.OrderState ToOrderStrategies(
            this BRIRETO.Api.Values.Orders.OrderState value)
        {
            return EnumMap<BRIRETO.Api.Values.Orders.OrderState, BRIRETO.Domain.OrderStrategies.Values.OrderState>.Map(value);
        }

        public static BRIRETO.Domain.OrderStrategies.Values.CommandType ToOrderStrategies(
            this BRIRETO.Api.Values.Orders.CommandType value)
        {
            return EnumMap<BRIRETO.Api.Values.Orders.CommandType, BRIRETO.Domain.OrderStrategies.Values.CommandType>.Map(value);
        }

        public static BRIRETO.Domain.OrderStrategies.Values.OrderFlags ToOrderStrategies(
            this BRIRETO.Api.Values.Orders.OrderFlags value)
        {
            return
                EnumMap<BRIRETO.Api.Values.Orders.OrderFlags, BRIRETO.Domain.OrderStrategies.Values.OrderFlags>
                    .Map(value);
        }

        /// <summary>
        /// This OrderSide pair mirrors the one in StrategiesTransforms but targets the
        /// order-strategies enum, so the two domain OrderSide types are not interchangeable.
        /// </summary>
        public static BRIRETO.Domain.OrderStrategies.Values.OrderSide ToOrderStrategies(this BRIRETO.Api.Values.Orders.OrderSide value)
        {
            return
                EnumMap<BRIRETO.Api.Values.Orders.OrderSide, BRIRETO.Domain.OrderStrategies.Values.OrderSide>
                    .Map(value);
        }
    }
}
