/*
 * Holds the mutable UseInterpolatedForGreeks switch behind IGreekCalculationSettings.
 */
namespace BRIRETO.Api.Impl.Options;

internal class GreekCalculationSettings : IGreekCalculationSettings
{
	public bool UseInterpolatedForGreeks { get; set; }
}
