/*
 * The settings types of the NinjaTrader strategy API that StrategyBase and SystemPerformance
 * declare: how entries, stops/targets, connection losses and errors are handled, how quantities,
 * fills and optimisations are chosen, the strategy's parameters and its trades.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy
{
    public enum BackTestMode { Default, Optimization, WalkForward }

    public enum ConnectionLossHandling { KeepRunning, Recalculate, StopStrategy }

    public enum EntryHandling { AllEntries, UniqueEntries }

    public enum QuantityType { DefaultQuantity, ByAccountSize, ByStrategy }

    public enum RealtimeErrorHandling { TakeNoAction, StopStrategyCancelOrders, StopStrategyCancelOrdersClosePositions }

    public enum StopTargetHandling { PerEntryExecution, ByStrategyPosition }

    public enum StrategySync { ImmediatelySubmit, WaitUntilFlat, ImmediatelySubmitSynchronizeAccount }

    public delegate void StatusChangedEventHandler(object sender, EventArgs e);

    /// <summary>A group of strategies in the strategy list.</summary>
    public class Category
    {
        public string Name { get; set; }
    }

    /// <summary>How the simulator fills a strategy's orders (by name).</summary>
    public class FillType
    {
        public string Name { get; set; }
    }

    /// <summary>How parameters are searched in an optimisation (by name).</summary>
    public class OptimizationMethod
    {
        public string Name { get; set; }
    }

    /// <summary>What an optimisation maximises (by name).</summary>
    public class OptimizationType
    {
        public string Name { get; set; }
    }

    /// <summary>A strategy parameter and its optimisation range.</summary>
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Increment { get; set; }
    }

    public class ParameterCollection : List<Parameter>
    {
    }

    public class TradeCollection : List<Trade>
    {
    }

    /// <summary>Shows a strategy's properties in property grids.</summary>
    public class StrategyDescriptor : ExpandableObjectConverter
    {
    }

    public partial class StrategyBase
    {
        public virtual void Dispose()
        {
        }

        public virtual object Clone() => MemberwiseClone();
    }
}
