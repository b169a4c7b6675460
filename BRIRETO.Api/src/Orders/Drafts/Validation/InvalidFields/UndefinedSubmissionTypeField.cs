namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class UndefinedSubmissionTypeField : UndefinedEnumField
    {
        /// <inheritdoc/>
        public override string FieldName => "SubmissionType";
    }
}
