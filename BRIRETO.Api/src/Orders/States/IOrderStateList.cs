using System.Collections.Generic;

namespace BRIRETO.Api.Orders.States
{
    public interface IOrderStateList : IReadOnlyList<IOrderState>
    {
        /// <summary>
        /// Gets the current order state.
        /// </summary>
        IOrderState Current { get; }
    }
}
