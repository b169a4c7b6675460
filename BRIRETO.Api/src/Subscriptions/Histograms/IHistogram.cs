namespace BRIRETO.Api.Subscriptions.Histograms
{
    /// <summary>
    /// Describes a volume histogram.
    /// </summary>
    public interface IHistogram
    {
        /// <summary>
        /// The number of price levels in this histogram.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The total volume of all bars in this histogram.
        /// </summary>
        int TotalVolume { get; }

        /// <summary>
        /// The weighted average price.
        /// </summary>
        double WeighedAverage { get; }

        /// <summary>
        /// The maximum volume of one of the price bars in this histogram.
        /// </summary>
        int MaxVolume { get; }

        /// <summary>
        /// Gets the price an a bar at the given index.
        /// </summary>
        /// <param name="index">The bar zero-based index to get the price for.</param>
        float GetPriceAt(int index);

        /// <summary>
        /// Gets the volume a a bar at the given index.
        /// </summary>
        /// <param name="index">The bar zero-based index to get the volume for.</param>
        int GetVolumeAt(int index);

        /// <summary>
        /// Gets the volume for a aprice level in the histogram.
        /// </summary>
        /// <param name="price">The contract price to get the volume for.</param>
        int GetVolumeAtPrice(float price);
    }
}
