using System;

namespace BRIRETO.Api.Orders.Drafts.Validation.InvalidFields
{
    /// <inheritdoc/>
    public sealed class InvalidFlagsField : OrderDraftInvalidField
    {
        /// <inheritdoc/>
        public override string FieldName => "Flags";

        /// <inheritdoc/>
        public override string Message => "Flags not valid with Type";
    }
}
