namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class UndefinedContractIDWithTrailingStopDataField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "ContractID";

        /// <inheritdoc/>
        public override string Message => "Trailing Stop orders must define ContractID";
    }
}
