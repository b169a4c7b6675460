namespace BRIRETO.Api.Values.Orders
{
    public static class OrderSideExtensions
    {
        public static bool IsBuySide(this OrderSide side) => side == OrderSide.Buy || side == OrderSide.BuyToCover || side == OrderSide.StrongBuy;

        /// <summary>Short sale or its cover: the sides that trade a short position.</summary>
        public static bool IsShortSide(this OrderSide side) => side == OrderSide.SellShort || side == OrderSide.BuyToCover;

        /// <summary>Buy or short sale: the sides that open a position.</summary>
        public static bool IsOpenSide(this OrderSide side) => side == OrderSide.Buy || side == OrderSide.SellShort;

        public static OrderSide WithShort(this OrderSide side, bool isShort)
        {
            if (!isShort) return side;
            switch (side)
            {
                case OrderSide.Buy: return OrderSide.BuyToCover;
                case OrderSide.Sell: return OrderSide.SellShort;
                default: return side;
            }
        }

        public static OrderSide WithoutShort(this OrderSide side)
        {
            switch (side)
            {
                case OrderSide.BuyToCover: return OrderSide.Buy;
                case OrderSide.SellShort: return OrderSide.Sell;
                default: return side;
            }
        }
    }
}
