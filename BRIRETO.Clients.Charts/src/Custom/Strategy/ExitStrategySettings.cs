namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    /// <summary>What a stop/target amount is counted over: the whole position or one contract (SetStopPosition/SetStopContract).</summary>
    enum StopAmountMode
    {
        Position,
        Contract
    }

    class ExitStrategySettings
    {
        public double BreakEvenFloorAmount = double.NaN;
        public StopAmountMode StopAmountMode;

        public double DollarTrailingAmount = double.NaN;
        public double PercentTrailingFloorAmount = double.NaN;
        public double PercentTrailingAmount = double.NaN;

        public double ProfitTargetAmount = double.NaN;
        public double StopLossAmount = double.NaN;
        public bool ExitOnClose = false;
    }
}
