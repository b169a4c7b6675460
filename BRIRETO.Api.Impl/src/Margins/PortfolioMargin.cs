/*
 * Holds an account's current and hypothetical portfolio margin figures as two value objects. In
 * each object a requirement is its risk minus the net option value, floored at zero. Update
 * replaces one of the two objects, chosen by the message's Hypothetical flag, and scales the
 * initial and maintenance amounts. Add merges another margin into both objects. Current values
 * read the net option value live from the delegate given at construction, while hypothetical
 * values fix it to the figure reported in the message.
 */
using System;
using BRIRETO.Domain.Common;
using BRIRETO.Api.Margin;
using BRIRETO.Api.Msgs.Order.Received.Risk;

namespace BRIRETO.Api.Impl.Margins
{
  internal class PortfolioMargin
  {
    private readonly Func<Double> _getNetOptionsValue;
    public PortfolioMarginValues Current { get; private set; }
    public PortfolioMarginValues Hypo { get; private set; }

    internal PortfolioMargin(Func<Double> getNetOptionsValue)
    {
      _getNetOptionsValue = getNetOptionsValue;
      Current = new PortfolioMarginValues(getNetOptionsValue);
      Hypo = new PortfolioMarginValues(getNetOptionsValue);
    }

    internal void Update(PortfolioMarginMsg marginMsg, Double scale = 1)
    {
      if(marginMsg.Hypothetical)
      {
        // The lambda captures the message, so this object's net option value stays the one
        // reported with it. RiskValue is not scaled, unlike the two risk amounts.
        Hypo = new PortfolioMarginValues(
          marginMsg.Initial * scale, marginMsg.Maintenance * scale, marginMsg.RiskValue,
          () => marginMsg.NetOptionValue);
      }
      else
      {
        Current = new PortfolioMarginValues(marginMsg.Initial * scale, marginMsg.Maintenance * scale, marginMsg.RiskValue,
          _getNetOptionsValue);
      }
    }

    /// <summary>
    /// Mutates this instance's value objects in place and only reads from other.
    /// </summary>
    internal void Add(PortfolioMargin other)
    {
      Current.Add(other.Current);
      Hypo.Add(other.Hypo);
    }

    public class PortfolioMarginValues : IPortfolioMarginValues
    {
      public Double InitialRisk { get; private set; }
      public Double MaintenanceRisk { get; private set; }
      public Double RiskValue { get; private set; }
      private readonly Func<Double> _getNetOptionsValue;

      public Double NetOptionValue { get { return _getNetOptionsValue(); } }

      /// <summary>
      /// Example: an initial risk of 1000 with a net option value of 1200 gives 0, not -200; with
      /// 800 it gives 200.
      /// </summary>
      public Double InitialReq { get { return Math.Max(InitialRisk - NetOptionValue, 0); } }

      public Double MaintenanceReq { get { return Math.Max(MaintenanceRisk - NetOptionValue, 0); } }

      internal PortfolioMarginValues(Func<Double> netOptionsValue)
        : this(0, 0, 0, netOptionsValue)
      {
      }

      internal PortfolioMarginValues(Double initialRisk, Double maintenanceRisk, Double riskValue,
        Func<Double> getNetOptionsValue)
      {
        InitialRisk = initialRisk;
        MaintenanceRisk = maintenanceRisk;
        RiskValue = riskValue;
        _getNetOptionsValue = getNetOptionsValue ?? throw new ArgumentNullException("getNetOptionsValue");
      }

      internal void Add(PortfolioMarginValues other)
      {
        InitialRisk += other.InitialRisk;
        MaintenanceRisk += other.MaintenanceRisk;
        // RiskValue is not summed. This instance keeps its own value and takes other's only when
        // Tools.NullifyZero yields null for it.
        RiskValue = Tools.NullifyZero(RiskValue) ?? other.RiskValue;
      }
    }
  }
}
