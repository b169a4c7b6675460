using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class InvalidTrailingStopDataField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "TrailingStopData";

        /// <inheritdoc/>
        public override string Message => string.Format("{0} and either {1} or {2} must be defined together",
            nameof(OrderDraft.TrailingStopData),
            OrderType.AbsoluteTrailingStop,
            OrderType.PercentageTrailingStop);
    }
}
