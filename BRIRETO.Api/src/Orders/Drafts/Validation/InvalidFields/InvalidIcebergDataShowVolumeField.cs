namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class InvalidIcebergDataShowVolumeField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "IcebergData";

        /// <inheritdoc/>
        public override string Message => "ShowVolume must be >= Quantity";
    }
}
