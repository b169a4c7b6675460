/*
 * Holds the trade console settings, marked for XML serialization, with Category and DisplayName
 * attributes that group and label them in a property-grid editor. The explicit defaults are both
 * bracket legs, the ManualOrder flag, an iceberg volume of 1, and 8 ticks each for the stop loss
 * and take profit. The enum properties without an initializer start at their first member, and
 * TrailingStopFactor starts at 0.
 */
using System;
using System.ComponentModel;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Panels.Dom;

namespace BRIRETO.Clients.Trader.Panels.TradeConsole
{
    [XmlSerializable]
    public class TradeConsoleOptions
    {
        [DisplayName("Show Exit Levels as..")]
        [Category("Display Style")]
        public ExitLevelDisplayStyle ExitLevel { get; set; }
        [Category("Brackets")]
        [DisplayName("Legs")]
        public BracketLegs AutoBracketLegs { get; set; } = BracketLegs.Both;
        [Category("Limit Level")]
        [DisplayName("Order Type")]
        public LimitLevelOrderType LimitLevelOrderType { get; set; }
        [Category("Stop Level")]
        [DisplayName("Order Type")]
        public StopLevelOrderType StopLevelOrderType { get; set; }
        [Category("General")]
        [DisplayName("Order Flag")]
        public OrderFlags OrderFlags { get; set; } = OrderFlags.ManualOrder;
        [Category("Limit Level")]
        [DisplayName("Iceberg Volume")]
        public int IcebergVolume { get; set; } = 1;
        [Category("Brackets")]
        [DisplayName("Default StopLoss, ticks")]
        public int DefaultStopLoss { get; set; } = 8;
        [Category("Brackets")]
        [DisplayName("Default TakeProfit, ticks")]
        public int DefaultTakeProfit { get; set; } = 8;
        [Category("Stop Level")]
        [DisplayName("Trailing Stop Factor")]
        public double TrailingStopFactor { get; set; }
    }

    /// <summary>
    /// Price is the starting value of ExitLevel because it is the first member.
    /// </summary>
    public enum ExitLevelDisplayStyle { Price, Ticks, PnL }

    /// <summary>
    /// Limit is the first member, so LimitLevelOrderType starts as Limit.
    /// </summary>
    public enum LimitLevelOrderType { Limit, Iceberg, MIT }

    /// <summary>
    /// Stop is the first member, so StopLevelOrderType starts as Stop.
    /// </summary>
    public enum StopLevelOrderType { Stop, TrailingStop }
}
