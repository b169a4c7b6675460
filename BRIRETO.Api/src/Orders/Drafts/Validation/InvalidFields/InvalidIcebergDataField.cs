namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class InvalidIcebergDataField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "IcebergData";

        /// <inheritdoc/>
        public override string Message => "Iceberg and IcebergData must be defined together";
    }
}
