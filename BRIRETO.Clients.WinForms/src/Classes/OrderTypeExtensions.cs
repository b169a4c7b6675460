/*
 * Turns OrderType values into short text through two static dictionaries keyed by OrderType.
 * ToFormat returns an abbreviated format string with zero, one or two composite-format
 * placeholders for prices, and ToName returns a readable label. Both read their table through the
 * LanguageExt Lookup and ValueUnsafe, so an OrderType missing from a table yields null instead of
 * an exception.
 */
using System.Collections.Generic;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class OrderTypeExtensions
    {
        public static string ToFormat(this OrderType type)
        {
            return OrderTypeFmts.Lookup(type).ValueUnsafe();
        }

        public static string ToName(this OrderType type)
        {
            return OrderTypeNames.Lookup(type).ValueUnsafe();
        }

        /// <summary>
        /// Placeholder count follows the prices each type carries: Market has none, Limit one ("LMT
        /// {0}"), and StopLimit two, the stop price filling {0} after STP and the limit price
        /// filling {1} after LMT.
        /// </summary>
        private static readonly Dictionary<OrderType, string> OrderTypeFmts = new Dictionary<OrderType, string>
        {
            {OrderType.Market, "MKT"},
            {OrderType.Limit, "LMT {0}"},
            {OrderType.Stop, "STP {0}"},
            {OrderType.StopLimit, "STP {0} LMT {1}"},
            {OrderType.MarketIfTouched, "MIT {0}"},
            {OrderType.MarketToLimit, "MKT2LMT"},
            {OrderType.MarketOnOpen, "MOO"},
            {OrderType.MarketOnClose, "MOC"},
            {OrderType.MarketOnPitOpen, "MOOPit"},
            {OrderType.MarketOnPitClose, "MOCPit"},
            {OrderType.TrailingStop, "TrSTP {0}"},
            {OrderType.TrailingStopLimit, "TrSTP {0} LMT {1}"},
            {OrderType.Iceberg, "Iceberg {0}"}
        };
        /// <summary>
        /// Has the same thirteen keys as OrderTypeFmts, so a type present in one table resolves in
        /// the other as well.
        /// </summary>
        private static readonly Dictionary<OrderType, string> OrderTypeNames = new Dictionary<OrderType, string>
        {
            {OrderType.Market, "Market"},
            {OrderType.Limit, "Limit"},
            {OrderType.Stop, "Stop"},
            {OrderType.StopLimit, "Stop Limit"},
            {OrderType.MarketIfTouched, "Market If Touched"},
            {OrderType.MarketToLimit, "Market To Limit"},
            {OrderType.MarketOnOpen, "Market On Open"},
            {OrderType.MarketOnClose, "Market On Close"},
            {OrderType.MarketOnPitOpen, "Market On Pit Open"},
            {OrderType.MarketOnPitClose, "Market On Pit Close"},
            {OrderType.TrailingStop, "Trailing Stop"},
            {OrderType.TrailingStopLimit, "Trailing Stop Limit"},
            {OrderType.Iceberg, "Iceberg"}
        };
    }
}
