namespace BRIRETO.Api.Values.Orders
{
    public static class OrderStateExtensions
    {
        /// <summary>The order is live in the market: accepted and neither filled nor finished.</summary>
        public static bool IsWorking(this OrderState state)
        {
            switch (state)
            {
                case OrderState.Accepted:
                case OrderState.Confirmed:
                case OrderState.Working:
                case OrderState.Open:
                case OrderState.LiveUpdate:
                case OrderState.PartiallyFilled:
                    return true;
                default:
                    return false;
            }
        }
    }
}
