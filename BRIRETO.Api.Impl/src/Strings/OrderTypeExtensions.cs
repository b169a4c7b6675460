/*
 * Maps each order type to a short text template, so callers get a format string whose placeholders
 * they fill in themselves.
 */
namespace BRIRETO.Api.Impl.Strings
{
    using System.Collections.Generic;
    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;
    using Values.Orders;
    using static System.String;

    public static class OrderTypeExtensions
    {
        /// <summary>
        /// The dictionary lookup yields an option, and taking its value unsafely returns null for a
        /// type missing from the table instead of throwing.
        /// </summary>
        public static string ToFormat(this OrderType type) => OrderTypeFmts.Lookup(type).ValueUnsafe();

        /// <summary>
        /// Templates are returned unformatted, e.g. StopLimit gives "STP {0} LMT {1}", which needs
        /// two arguments, while Market gives "MKT", which needs none.
        /// </summary>
        static readonly Dictionary<OrderType, string> OrderTypeFmts = new Dictionary<OrderType, string>
        {
            [OrderType.Market]                  = "MKT",
            [OrderType.Limit]                   = "LMT {0}",
            [OrderType.Stop]                    = "STP {0}",
            [OrderType.StopLimit]               = "STP {0} LMT {1}",
            [OrderType.MarketIfTouched]         = "MIT {0}",
            [OrderType.MarketToLimit]           = "MKT2LMT",
            [OrderType.MarketOnOpen]              = "MOO",
            [OrderType.MarketOnClose]             = "MOC",
            [OrderType.TrailingStop]               = "TrSTP {0}",
            [OrderType.TrailingStopLimit]          = "TrSTP {0} LMT {1}",
            [OrderType.Iceberg]                 = "Iceberg {0}"
        };
    }
}
