namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// Sender location is prohibited for the user, validation error
    /// </summary>
    public sealed class ProhibitedSenderLocationError : OrderDraftValidationError
    {
        #region IOrderDraftValidationError members

        /// <inheritdoc/>
        public override string Message => "SenderLocation is prohibited for this user";

        /// <inheritdoc/>
        public override string FieldName => "SenderLocation";

        #endregion
    }
}
