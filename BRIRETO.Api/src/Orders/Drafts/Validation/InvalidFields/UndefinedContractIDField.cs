namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class UndefinedContractIDField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "ContractID";

        /// <inheritdoc/>
        public override string Message => "Must define either ContractID or CustomCompound";
    }
}
