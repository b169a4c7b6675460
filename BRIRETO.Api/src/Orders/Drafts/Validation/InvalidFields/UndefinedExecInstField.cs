namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class UndefinedExecInstField : UndefinedEnumField
    {
        /// <inheritdoc/>
        public override string FieldName => "ExecInst";
    }
}
