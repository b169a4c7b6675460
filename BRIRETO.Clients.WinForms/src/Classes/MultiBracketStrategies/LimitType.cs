/*
 * Sets how a bracket's limit leg is sent and turns limit and stop choices into API order types.
 * MIT and TRSTP are the only values handled apart from the others.
 */
namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
	public enum LimitType
	{
		LMT = 1,
		MIT = 4,
	}
}

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
	public static class BracketTypeExtensions
	{
		/// <summary>The order type a bracket's limit or stop leg is sent as.</summary>
		public static BRIRETO.Api.Values.Orders.OrderType ToOrderType(this LimitType type) =>
			type == LimitType.MIT ? BRIRETO.Api.Values.Orders.OrderType.MarketIfTouched : BRIRETO.Api.Values.Orders.OrderType.Limit;

		/// <summary>
		/// Every StopType except TRSTP, including unnamed values, becomes Stop.
		/// </summary>
		public static BRIRETO.Api.Values.Orders.OrderType ToOrderType(this StopType type) =>
			type == StopType.TRSTP ? BRIRETO.Api.Values.Orders.OrderType.TrailingStop : BRIRETO.Api.Values.Orders.OrderType.Stop;
	}
}
