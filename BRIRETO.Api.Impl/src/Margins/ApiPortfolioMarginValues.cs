/*
 * Read-only IPortfolioMarginValues view over a PortfolioMargin.PortfolioMarginValues. Each
 * property reads the backing object on every access, so later Add calls on that object show
 * through here.
 */
using BRIRETO.Api.Margin;
using System;

namespace BRIRETO.Api.Impl.Margins
{
  internal class ApiPortfolioMarginValues : IPortfolioMarginValues
  {
    private readonly PortfolioMargin.PortfolioMarginValues _backing;

    public double RiskValue { get { return _backing.RiskValue; } }
    public double InitialRisk { get { return _backing.InitialRisk; } }
    public double InitialReq { get { return _backing.InitialReq; } }
    public double MaintenanceReq { get { return _backing.MaintenanceReq; } }
    public double MaintenanceRisk { get { return _backing.MaintenanceRisk; } }

    public ApiPortfolioMarginValues(PortfolioMargin.PortfolioMarginValues backing)
    {
      // A null backing fails here instead of on the first property read.
      _backing = backing ?? throw new ArgumentNullException("backing");
    }
  }
}
