/*
 * Holds helper calculations for contracts: intrinsic value of options, whether a trading session
 * is open, price parsing, and a numeric part of the sort key. Intrinsic value needs the parent's
 * current price and uses the session test to choose between last and settlement price.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Strings;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Domain.Common;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts
{
    internal static class ContractFuncs
    {
        /// <summary>
        /// None unless the contract is an option with a parent that has a current price. A call is
        /// worth max(0, underlying − strike), a put max(0, strike − underlying); with strike 100
        /// and underlying 104, a call gives 4 and a put gives 0.
        /// </summary>
        public static Option<double> IntrinsicPrice(this Contract contract) =>
            Prelude.Optional(contract)
                .Where(c => c.IsOption)
                .Bind(c => c.ParentContract
                    .Bind(pc => pc.CurrentPrice)
                    .Bind(underlyingFutures => GetUnderlyingPrice(contract, underlyingFutures))
                    .Map(underlyingPrice =>
                        (!contract.IsPut)
                            ? Math.Max(0, underlyingPrice - contract.Strike)
                            : Math.Max(0, contract.Strike - underlyingPrice)));

        private static Option<double> GetUnderlyingPrice(Contract contract, Price underlyingFutures)
        {
            // During the session the last price is preferred, outside it the settlement price.
            // Each value goes through NullifyZero, and when the preferred one comes back null the
            // chain falls back to last, then settlement; with none left the result is None.
            return
                ((IsNowInsideSession(contract)
                    ? underlyingFutures.LastPrice.NullifyZero()
                    : underlyingFutures.Settlement.NullifyZero())
                ?? underlyingFutures.LastPrice.NullifyZero()
                ?? underlyingFutures.Settlement.NullifyZero())
                .ToOption();
        }

        public static bool IsNowInsideSession(this Contract contract)
            => IsInsideSession(contract.StartTime, contract.StopTime, DateTime.Now);

        /// <summary>
        /// Equal start and stop times mean the market is always open. A stop of zero is read as
        /// 24:00. When start is after stop the window wraps past midnight, so for 17:00–16:00 a
        /// check at 20:00 is inside and one at 16:30 is outside. Both ends are inclusive.
        /// </summary>
        public static bool IsInsideSession(TimeSpan startTime, TimeSpan stopTime, DateTime dtCheck)
        {
            if (startTime == stopTime) return true;
            var timeCheck = dtCheck.TimeOfDay;
            if (Math.Abs(stopTime.TotalMinutes) < double.Epsilon)
                stopTime = TimeSpan.FromHours(24);

            if (startTime < stopTime)
            {
                if (startTime <= timeCheck && timeCheck <= stopTime) return true;
                return false;
            }

            if (startTime <= timeCheck || timeCheck <= stopTime) return true;
            return false;
        }

        /// <summary>
        /// Without a contract it parses with the current culture and returns NaN on failure. With a
        /// contract it parses in the contract's price format first. If that fails it parses a plain
        /// number and scales by 10^PriceMultiplier, so "12345" with multiplier 2 gives 123.45; this
        /// last step throws on text that is not a number.
        /// </summary>
        public static double ParsePrice(this Contract contract, string priceStr)
        {
            if (contract == null)
            {
                return double.TryParse(priceStr, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out var v)
                    ? v
                    : double.NaN;
            }

            var pi = new Domain.Common.PriceIntern(
                contract.PriceFormat,
                contract.PriceMultiplier,
                contract.TickSize, 0);

            if (pi.FromString(priceStr))
                return pi.Value.GetValueOrDefault();
            return double.Parse(priceStr, System.Globalization.CultureInfo.CurrentCulture) / Math.Pow(10, contract.PriceMultiplier);
        }

        /// <summary>
        /// The strike is scaled and truncated to an integer, and puts get 1 more, so a put sorts
        /// right after the call at the same strike.
        /// </summary>
        public static int GetSortKeyAdditional(ContractKind kind, double strike, bool isPut, double displayFactor)
            => ((int) (strike * MathExt.GetRoundingFactor(displayFactor))) + (isPut ? 1 : 0);
    }
}
