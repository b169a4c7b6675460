/*
 * Exposes option settings to API users by reading and writing the enablement, P/L mode, volatility
 * source and Greek calculation setting stores on every access. It keeps no state of its own.
 */
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Positions;

namespace BRIRETO.Api.Impl.Options
{
    internal class OptionsApi : Api.Options.IOptionsApi
    {
        private readonly IGreekCalculationEnablement _greekCalculationEnablement;
        private readonly IOptionsPLModeStore _plModeStore;
        private readonly IOptionVolatilitySourceStore _volatilitySourceStore;
        private readonly IGreekCalculationSettings _greekCalculationSettings;

        public bool IsGreekCalculationEnabled
        {
            // GreekCalculator reads its enablement store on each CalculateGreeks call, so a change
            // applies from the next calculation.
            get => _greekCalculationEnablement.Get();
            set => _greekCalculationEnablement.Set(value);
        }

        public Api.Options.OptionsPLCalculationMode PLMode
        {
            get => _plModeStore.Get();
            set => _plModeStore.Set(value);
        }

        public Api.Options.OptionVolatilitySource VolatilitySource
        {
            get => _volatilitySourceStore.Get();
            set => _volatilitySourceStore.Set(value);
        }

        /// <summary>
        /// Decides whether GreekCalculator may use market interpolated volatility when no implied
        /// volatility field is present.
        /// </summary>
        public bool UseInterpolatedVolatility
        {
            get => _greekCalculationSettings.UseInterpolatedForGreeks;
            set => _greekCalculationSettings.UseInterpolatedForGreeks = value;
        }

        public OptionsApi(
            IGreekCalculationEnablement greekCalculationEnablement,
            IOptionsPLModeStore plModeStore,
            IOptionVolatilitySourceStore volatilitySourceStore,
            IGreekCalculationSettings greekCalculationSettings)
        {
            _greekCalculationEnablement = greekCalculationEnablement;
            _plModeStore = plModeStore;
            _volatilitySourceStore = volatilitySourceStore;
            _greekCalculationSettings = greekCalculationSettings;
        }
    }
}
