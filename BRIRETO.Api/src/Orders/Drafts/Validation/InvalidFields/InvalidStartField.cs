namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class InvalidStartField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "Start";

        /// <inheritdoc/>
        public override string Message => "Start must be before End";
    }
}
