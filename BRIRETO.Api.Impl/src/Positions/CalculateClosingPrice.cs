/*
 * Works out the price at which an option position would be closed, rounded to the contract's tick
 * size. It tries a market or theoretical price picked by the P/L mode and the session state, then
 * the intrinsic price, then a fallback of zero for long positions or Position.InfiniteOptionsCost
 * otherwise.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Options;
using BRIRETO.Domain.Common;
using LanguageExt.UnsafeValueAccess;
using System;

namespace BRIRETO.Api.Impl.Positions
{
	static class CalculateClosingPrice
	{
		public static double Calculate(Position position, OptionsPLCalculationMode plMode)
		{
			var contract = position.Contract;

			var isLongPosition = position.Net.Volume > 0;
			var intrinsicPrice = contract.IntrinsicPrice();
			var insideSession = contract.IsNowInsideSession();
			var closingPrice = GetAvailablePrice(plMode, contract.CurrentPrice.ValueUnsafe(), contract.Greeks.ValueUnsafe(), insideSession, isLongPosition) ??
				intrinsicPrice.ToNullable() ?? (isLongPosition ? 0 : Position.InfiniteOptionsCost);
			var tickSize = contract.GetPreciseTickSize();
			// Example: a price of 1.237 with a tick of 0.05 gives 24.74, which rounds to 25 and so
			// returns 1.25. Math.Round rounds exact midpoints to even.
			return Math.Round(closingPrice / tickSize) * tickSize;
		}

		private static double? GetAvailablePrice(OptionsPLCalculationMode plMode, Contracts.Prices.Price price, Subscriptions.Greeks.Greeks greeks, Boolean isInsideSession, Boolean isLowestPrice)
		{
			// The theoretical price is used in TheoreticalPrice mode, or in Auto mode outside the
			// session. A zero or missing value falls back to market prices.
			if (plMode == OptionsPLCalculationMode.Auto && !isInsideSession ||
				plMode == OptionsPLCalculationMode.TheoreticalPrice)
			{
				return (greeks?.TheoreticalPrice).NullifyZero() ?? GetAvailablePrice(price, isInsideSession, isLowestPrice);
			}

			return GetAvailablePrice(price, isInsideSession, isLowestPrice);
		}
		private static double? GetAvailablePrice(Contracts.Prices.Price price, Boolean isInsideSession, Boolean isLowestPrice)
		{
			var lastPrice = (price?.LastPrice).NullifyZero();
			if (!isInsideSession)
			{
				// Outside the session the pending settlement is preferred, then the last price.
				return (price?.PendingSettlement).NullifyZero() ?? lastPrice;
			}

			var askPrice = (price?.AskPrice).NullifyZero();
			var bidPrice = (price?.BidPrice).NullifyZero();
			var settlementPrice = (price?.Settlement).NullifyZero();
			// A long position is priced at the bid and a short one at the ask. The opposite side
			// of the book is the last resort.
			var pricePrimary = isLowestPrice ? bidPrice : askPrice;
			return pricePrimary ?? lastPrice ?? settlementPrice ?? (isLowestPrice ? askPrice : bidPrice);
		}
 }
}
