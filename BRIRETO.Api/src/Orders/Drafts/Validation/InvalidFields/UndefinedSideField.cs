namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class UndefinedSideField : UndefinedEnumField
    {
        /// <inheritdoc/>
        public override string FieldName => "Side";
    }
}
