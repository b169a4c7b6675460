namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class UndefinedAccountIDField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "AccountID";

        /// <inheritdoc/>
        public override string Message => "Must define either AccountID or AllocationBlock";
    }
}
