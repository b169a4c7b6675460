using BRIRETO.Api.Internal.NewIndicators.Support.ComputationModel;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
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
