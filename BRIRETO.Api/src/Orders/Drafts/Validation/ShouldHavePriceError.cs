/*
 * Validation error for an order type that needs a price field the draft left out; both the field
 * name and the order type come from the caller.
 */
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// ShouldHavePrice order type requires a price field, validation failure
    /// </summary>
    public sealed class ShouldHavePriceError : OrderDraftValidationError
    {
        /// <summary>
        /// Used only to name the order type in the message.
        /// </summary>
        private readonly OrderType _orderType;

        public ShouldHavePriceError(string fieldName, OrderType orderType)
        {
            FieldName = fieldName;
            _orderType = orderType;
        }

        public override string Message => string.Format("{0} should be specified for {1} order type", FieldName, _orderType);

        public override string FieldName { get; }
    }
}
