namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class InvalidAllocationBlockField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "AllocationBlock";

        /// <inheritdoc/>
        public override string Message => "The sum of AllocationBlock lots must be a multiple of Quantity";
    }
}
