/*
 * Read-only contract exposing five double values for portfolio risk and margin requirements.
 */
namespace BRIRETO.Api.Margin
{
    public interface IPortfolioMarginValues
    {
        double RiskValue { get; }

        double InitialRisk { get; }

        double InitialReq { get; }

        double MaintenanceReq { get; }

        double MaintenanceRisk { get; }
    }
}
