namespace BRIRETO.Api.Values.Orders
{
    public static class OrderTypeExtensions
    {
        /// <summary>How many prices an order of this type carries: none for market orders, two for stop-limits.</summary>
        public static int GetPriceCount(this OrderType type)
        {
            switch (type)
            {
                case OrderType.Undefined:
                case OrderType.Market:
                case OrderType.MarketToLimit:
                case OrderType.MarketOnOpen:
                case OrderType.MarketOnClose:
                case OrderType.MarketOnPitOpen:
                case OrderType.MarketOnPitClose:
                case OrderType.MarketWithProtection:
                case OrderType.MarketOutRight:
                case OrderType.SL_Market:
                case OrderType.PE_Market:
                case OrderType.PE_MarketOnClose:
                case OrderType.PE_MarketWithProtection:
                case OrderType.SE_Market:
                case OrderType.NH_MarketOnClose:
                    return 0;
                case OrderType.StopLimit:
                case OrderType.TrailingStopLimit:
                case OrderType.StopLimitIfTouched:
                case OrderType.SL_StopLimit:
                case OrderType.TS_StopLimit:
                case OrderType.PE_StopLimit:
                case OrderType.PE_StopLimitBracket:
                case OrderType.SE_StopLimit:
                    return 2;
                default:
                    return 1;
            }
        }
    }
}
