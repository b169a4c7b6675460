using System.Collections.Generic;

namespace BRIRETO.Api.Orders.Fills
{
    public interface IFillList : IReadOnlyList<IFill>
    {
        /// <summary>
        /// Gets the total quantity of all fills contained in this list.
        /// </summary>
        int TotalQuantity { get; }

        /// <summary>
        /// Gets the average price of all fills contained in this list.
        /// </summary>
        double AvgPrice { get; }

        /// <summary>
        /// A textual representation of this <c>IFillList</c>
        /// </summary>
        /// <returns>
        /// The fill list as string
        /// </returns>
        string ToString();
    }
}
