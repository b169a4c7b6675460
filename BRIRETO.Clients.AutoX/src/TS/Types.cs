namespace BRIRETO.Clients.AutoX.TS
{
    public enum ReportType
    {
        Unknown, None, Test, Active, Filled, Cancelled, Replaced, Alert
    }

    public enum SendMode
    {
        AsIs, MarketOnFilled, ConvertOnFilled
    }

    /// <summary>
    /// Identifies the side of the transaction.
    /// </summary>
    public enum TSSide
    {
        /// <summary>
		/// Buys the instrument.
      /// </summary>
      Buy,
        /// <summary>
		/// Covers a previous TSSide.SellShort position.
      /// </summary>
      BuyToCover,
        /// <summary>
		/// Sell action indicator for an instrument in the Long position.
      /// </summary>
      Sell,
        /// <summary>
		/// The default identifier for the Sell Short action.
      /// </summary>
      SellShort,
    }
}
