using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Values.Orders;
using System.Collections.Generic;

namespace BRIRETO.Api.Orders.Drafts
{
    public interface IOrderDraftsApi
    {
        /// <summary>
        /// Validates the specified order draft.
        /// </summary>
        /// <param name="draft">Order draft to validate.</param>
        /// <returns>Collection of validation errors.</returns>
        IReadOnlyList<OrderDraftValidationError> Validate(BaseOrderDraft draft);

        /// <summary>
        /// Gets the number of prices need for an order of the specified type.
        /// </summary>
        /// <param name="orderType">The type of the order to get price count for.</param>
        /// <returns>The number of required prices.</returns>
        int GetPriceCount(OrderType orderType);
    }
}
