/*
 * Thin API facade: validation is delegated to the injected IValidateOrderDraft, and an order
 * type's price count comes from the static OrderTypeExtensions.GetPriceCount.
 */
using System.Collections.Generic;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Api.Impl.Orders.Drafts
{
    class OrderDraftsApi : IOrderDraftsApi
    {
        private readonly IValidateOrderDraft _validateOrderDraft;

        public OrderDraftsApi(IValidateOrderDraft validateOrderDraft)
        {
            _validateOrderDraft = validateOrderDraft;
        }

        public IReadOnlyList<OrderDraftValidationError> Validate(BaseOrderDraft draft) => _validateOrderDraft.Validate(draft);

        public int GetPriceCount(OrderType orderType) => OrderTypeExtensions.GetPriceCount(orderType);
    }
}
