/*
 * Immutable pair of a reference price and a delta for trailing stop orders. Neither value is
 * range-checked, so any double is accepted, including a negative value or NaN.
 */
namespace BRIRETO.Api.Orders.ExtendedData
{
    /// <summary>
    /// Specifies trailing stop order data.
    /// </summary>
    public sealed class TrailingStopData
    {
        public TrailingStopData(double referencePrice, double delta)
        {
            ReferencePrice = referencePrice;
            Delta = delta;
        }

        public double ReferencePrice { get; }

        public double Delta { get; }

        public override string ToString()
        {
            return $"TrailingStop, Ref price: {ReferencePrice}, Delta: {Delta}";
        }
    }
}
