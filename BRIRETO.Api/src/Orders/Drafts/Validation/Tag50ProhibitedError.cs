namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// The target account does not permit Tag50 orders, validation failure
    /// </summary>
    public sealed class Tag50ProhibitedError : OrderDraftValidationError
    {
        #region IOrderDraftValidationError members

        /// <inheritdoc/>
        public override string Message => "This user is not permitted to set Tag50";

        /// <inheritdoc/>
        public override string FieldName => "Tag50";

        #endregion
    }
}
