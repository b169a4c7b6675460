/*
 * Computes option Greeks for a contract from its parent (underlying) contract's current mid price,
 * a volatility taken from the contract's own Greeks subscription, and the interest rate for the
 * contract's currency. CalculateGreeks goes through a chain of optional values and stops quietly
 * when any step is missing. GetVolatilitySource then picks the volatility, and Calculate runs the
 * option model named by the subscription. The result is written back through Greeks.Update.
 * Enablement and the interpolation setting are read on every call, so changes to them take effect
 * on the next calculation.
 */
using System;
using System.Linq;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.InterestRates;
using BRIRETO.Api.Impl.Subscriptions.Greeks;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Domain.Options.Greeks;
using LanguageExt;
using Unit = LanguageExt.Unit;

namespace BRIRETO.Api.Impl.Options
{
    internal class GreekCalculator
    {
        private readonly IGreekCalculationEnablement _greekCalculationEnablement;
        private readonly IGreekCalculationSettings _greekCalculationSettings;
        private readonly IInterestRates _interestRates;
        private readonly IOptionModels _optionModels;

        public GreekCalculator(
            IInterestRates interestRates,
            IOptionModels optionModels,
            IGreekCalculationEnablement greekCalculationEnablement,
            IGreekCalculationSettings greekCalculationSettings)
        {
            _interestRates = interestRates;
            _optionModels = optionModels;
            _greekCalculationEnablement = greekCalculationEnablement;
            _greekCalculationSettings = greekCalculationSettings;
        }

        /// <summary>
        /// Reads the enablement store on every access rather than caching it.
        /// </summary>
        public bool IsEnabled => _greekCalculationEnablement.Get();

        /// <summary>
        /// Does nothing unless the contract has a parent, the parent's current price has both
        /// MidPrice and OptionTheoPrice, calculation is enabled and the contract has a Greeks
        /// subscription. If no volatility is available, the Greeks are reset to an empty GreekData.
        /// If the model lookup in Calculate yields None, the existing Greeks are left unchanged.
        /// </summary>
        public void CalculateGreeks(Contract contract)
        {
            contract.ParentContract.IfSome(
                parentContract =>
                    parentContract
                        .CurrentPrice
                        .Where(
                            price =>
                                price.HasAllFields(PriceFields.MidPrice, PriceFields.OptionTheoPrice))
                        .Where(_ => _greekCalculationEnablement.Get())
                        .IfSome(
                            currentPrice =>
                                contract.Greeks.IfSome(
                                    greeks =>
                                        GetVolatilitySource(greeks)
                                            .Match(
                                                volatilitySource =>
                                                {
                                                    Calculate(
                                                        contract,
                                                        parentContract,
                                                        greeks,
                                                        currentPrice,
                                                        volatilitySource
                                                    ).IfSome(greeks.Update);
                                                },
                                                () =>
                                                {
                                                    // With no usable volatility, empty data replaces any
                                                    // earlier values, so stale Greeks are not kept.
                                                    greeks.Update(new GreekData());
                                                }
                                            )
                                )
                        )
            );
        }

        /// <summary>
        /// Market implied volatility wins whenever that field is present. Interpolated volatility
        /// is used only when the setting allows it and the field is present. Otherwise the result
        /// is None.
        /// </summary>
        private Option<double> GetVolatilitySource(Subscriptions.Greeks.Greeks greeks)
        {
            if (greeks.HasAnyField(GreekFields.ImpliedVolatility))
            {
                return greeks.MarketImpliedVolatility;
            }

            if (_greekCalculationSettings.UseInterpolatedForGreeks && greeks.HasAnyField(GreekFields.MarketInterpolatedVolatility))
            {
                return greeks.MarketInterpolatedVolatility;
            }

            return Option<double>.None;
        }

        /// <summary>
        /// Returns None when the subscription's model is not in the model store. The strike is
        /// snapped to the parent's tick size in decimal arithmetic, and Math.Round on decimal
        /// rounds halves to even. For example, strike 101.3 with tick 0.25 gives 405.2, which
        /// rounds to 405 and becomes 101.25. A zero tick size makes the decimal division throw
        /// DivideByZeroException. When no rate exists for the currency, InterestRate.Default's
        /// current rate is used.
        /// </summary>
        private Option<GreekData> Calculate(
            Contract contract,
            Contract parentContract,
            Subscriptions.Greeks.Greeks greeks,
            Contracts.Prices.Price currentPrice,
            double volatilitySource) =>
            _optionModels.Get(greeks.ImpliedVolatilityModel)
                .Map(
                    model => model.Calculate(
                        new OptionData
                        {
                            ExpirationUtc = contract.ExpirationTime,
                            IsPut = contract.IsPut,
                            Strike = (double) System.Math.Round(
                                    (decimal) contract.Strike / (decimal) parentContract.TickSize
                                ) * parentContract.TickSize,
                            UnderlyingPrice = currentPrice.MidPrice,
                            Volatility = volatilitySource
                        },
                        _interestRates.Get(contract.Currency.ID)
                            .Map(rate => rate.CurrentRate)
                            .IfNone(InterestRate.Default.CurrentRate),
                        0
                    )
                );
    }
}
