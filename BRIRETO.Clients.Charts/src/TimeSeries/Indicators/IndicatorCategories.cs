/*
 * Category names passed to the TimeSeries attribute to group indicators; KAMA uses MovingAverages
 * and the daily high/low channel uses Channels. The first group follows NinjaTrader's categories.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    public static class IndicatorCategories
    {
        public static bool CustomIndicatorEnabled;

        #region NinjaTrader indicator categories

        public const string Volatility = "Volatility";
        public const string Channels = "Channels";
        public const string MovingAverages = "Moving Averages";
        public const string Oscillator = "Oscillator";
        public const string TrendFollowers = "Trend Followers";
        public const string Volumes = "Volumes";

        #endregion

        #region Additional indicator categories

        /// <summary>
        /// Groups with no NinjaTrader counterpart.
        /// </summary>
        public const string CustomIndicators = "Custom Indicators";
        public const string ThirdParty = "3rd party";
        public const string Colorers = "Colorers";
        public const string NinjaTraderIndicators = "NinjaTrader indicators";

        #endregion
    }
}
