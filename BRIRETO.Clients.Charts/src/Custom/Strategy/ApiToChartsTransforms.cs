/*
 * Extension methods convert order side and order type values between the API enums and the
 * chart-side enums, in both directions, each by calling EnumMap<Target, Source>.Map.
 */
using BRIRETO.Clients.WinForms.Forms.Orders.EditOrder;
using BRIRETO.Domain.Common.Structures;
using ApiOrderSide = BRIRETO.Api.Values.Orders.OrderSide;
using ApiOrderType = BRIRETO.Api.Values.Orders.OrderType;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    internal static class ApiToChartsTransforms
    {
        /// <summary>
        /// The first type argument of EnumMap is the result type and the second is the input type,
        /// so the conversions back to chart values reverse the pair.
        /// </summary>
        public static ApiOrderSide ToApi(this OrderSide value) => EnumMap<ApiOrderSide,OrderSide>.Map(value);
        public static ApiOrderType ToApi(this OrderType value) => EnumMap<ApiOrderType,OrderType>.Map(value);
        public static OrderSide ToCharts(this ApiOrderSide value) => EnumMap<OrderSide, ApiOrderSide>.Map(value);
        public static OrderType ToCharts(this ApiOrderType value) => EnumMap<OrderType, ApiOrderType>.Map(value);
    }
}
