namespace BRIRETO.Api.Options
{
    public interface IOptionsApi
    {
        /// <summary>
        /// Gets or sets a value that denotes whether greeks should be calculated for tracked options
        /// </summary>
        bool IsGreekCalculationEnabled { get; set; }

        /// <summary>
        /// Gets or set how option profit and loss values are to be calculated
        /// </summary>
        OptionsPLCalculationMode PLMode { get; set; }

        /// <summary>
        /// Gets or sets the source of option volatility used for greek calculations
        /// </summary>
        OptionVolatilitySource VolatilitySource { get; set; }

        /// <summary>
        /// Gets or sets a value that denotes whether implied interpolated volatility or implied volatility
        /// is used as vol source for greek calculations
        /// </summary>
        bool UseInterpolatedVolatility { get; set; }
    }

    public enum OptionVolatilitySource
    {
        Server,
        Client
    }

    public enum OptionsPLCalculationMode
    {
        Default,

        /// <summary>
        /// Auto means the client automatically decides what to do.
        /// </summary>
        Auto,

        TheoreticalPrice,
    }
}
