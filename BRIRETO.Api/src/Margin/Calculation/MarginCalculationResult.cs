/*
 * Immutable result of one margin calculation, keyed by RequestID. It holds initial and maintenance
 * margin, net option value, pre-trade cash requirement and risk value.
 */
namespace BRIRETO.Api.Margin.Calculation
{
    public class MarginCalculationResult
    {
        /// <summary>
        /// Five of the six parameters are doubles in a fixed order, so swapped arguments at a call
        /// site still compile. No value is validated.
        /// </summary>
        public MarginCalculationResult(
            int requestID,
            double initialMarginRequirements,
            double maintenanceMarginRequirements,
            double netOptionValue,
            double preTradeCashRequirements,
            double riskValue)
        {
            RequestID = requestID;
            InitialMarginRequirements = initialMarginRequirements;
            MaintenanceMarginRequirements = maintenanceMarginRequirements;
            NetOptionValue = netOptionValue;
            PreTradeCashRequirements = preTradeCashRequirements;
            RiskValue = riskValue;
        }

        public int RequestID { get; }
        public double InitialMarginRequirements { get; }
        public double MaintenanceMarginRequirements { get; }
        public double NetOptionValue { get; }
        public double PreTradeCashRequirements { get; }
        public double RiskValue { get; }
    }
}
