using System;

namespace BRIRETO.Api.Contracts.Legs
{
    /// <summary>
    /// Base class of any leg
    /// </summary>
    public class Leg
    {
        /// <summary>
        /// The contract which is defined by the leg
        /// </summary>
        /// <param name="contract">Contract of the leg</param>
        /// <param name="quantity">Quantity of the leg</param>
        public Leg(IContract contract, Int32 quantity)
        {
            Contract = contract ?? throw new ArgumentNullException(nameof(contract));
            Quantity = quantity;
        }

        /// <summary>
        /// Contract of the leg
        /// </summary>
        public IContract Contract { get; }

        /// <summary>
        /// Quantity of the leg, must be at least 1
        /// </summary>
        public Int32 Quantity { get; }
    }
}
