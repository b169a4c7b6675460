namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <summary>
    /// Valid Tag50 on automatic orders is prohibited, validation failure
    /// </summary>
    public sealed class ProhibitedAutomaticTag50Error : OrderDraftInvalidField
    {
        #region IOrderDraftValidationError members

        /// <inheritdoc/>
        public override string Message => "Tag50 is prohibited for Automatic orders";

        /// <inheritdoc/>
        public override string FieldName => "Tag50";

        #endregion
    }
}
