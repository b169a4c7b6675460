using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts
{
    /// <summary>
    /// Describes contract price change event args
    /// </summary>
    public sealed class PriceChangedEventArgs : GFApiEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="contract">Contract whose price has changed</param>
        /// <param name="price">New price</param>
        public PriceChangedEventArgs(IContract contract, IPrice price)
        {
            Contract = contract;
            Price = price;
        }

        /// <summary>
        /// Contract whose price has changed
        /// </summary>
        public IContract Contract { get; }

        /// <summary>
        /// New price
        /// </summary>
        public IPrice Price { get; }
    }
}
