using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy
{
    /// <summary>
    ///     A strategy used to manage inserting a limit or stop order once a target price is reached. Once the target price is
    ///     reached,
    ///     a limit order is submitted unless a stop price is also defined.
    /// </summary>
    public class SubmitIfTouched : StrategyBase
    {
        public double TriggerPrice { get; set; }

        public int TriggerTimes { get; set; }
    }
}
