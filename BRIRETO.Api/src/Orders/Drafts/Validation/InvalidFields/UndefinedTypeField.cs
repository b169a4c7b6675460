namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class UndefinedTypeField : UndefinedEnumField
    {
        /// <inheritdoc/>
        public override string FieldName => "Type";
    }
}
