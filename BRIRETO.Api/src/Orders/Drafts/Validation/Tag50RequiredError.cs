namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// The target account requires valid Tag50 for orders, validation failure
    /// </summary>
    public sealed class Tag50RequiredError : OrderDraftValidationError
    {
        #region IOrderDraftValidationError members

        /// <inheritdoc/>
        public override string Message => "This user must set Tag50";

        /// <inheritdoc/>
        public override string FieldName => "Tag50";

        #endregion
    }
}
