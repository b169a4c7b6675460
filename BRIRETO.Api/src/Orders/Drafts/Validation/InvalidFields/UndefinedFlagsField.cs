namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class UndefinedFlagsField : UndefinedEnumField
    {
        /// <inheritdoc/>
        public override string FieldName => "Flags";
    }
}
