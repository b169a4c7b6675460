using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// ShouldNotHavePrice order type does not allow a price field, validation failure
    /// </summary>
    public sealed class ShouldNotHavePriceError : OrderDraftValidationError
    {
        private readonly OrderType _orderType;

        public ShouldNotHavePriceError(string fieldName, OrderType orderType)
        {
            FieldName = fieldName;
            _orderType = orderType;
        }

        public override string Message => string.Format("{0} should not be specified for {1} order type", FieldName, _orderType);

        public override string FieldName { get; }
    }
}
